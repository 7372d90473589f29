/*
 * Declares an injectable sprite cache keyed by string id and filled from raw image bytes, with a
 * signal for cache updates.
 */
using Alsanor.Signals;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application
{
    public interface IImageCacheService : IInjectable
    {
        void Initialize();
        bool HasSprite(string id);
        Sprite GetSprite(string id);
        void AddImageData(string id, byte[] data);
        Signal CacheUpdatedSignal { get; }
    }
}
