/*
 * Sprite cache keyed by set id, read with the usual Try pattern and filled through
 * SetCachedSprite.
 */
using UnityEngine;

namespace fenlevio.city
{
    public interface ITextureCache
    {
        bool TryGetCachedSprite(string setId, out Sprite result);

        void SetCachedSprite(string setId, Sprite result);
    }
}
