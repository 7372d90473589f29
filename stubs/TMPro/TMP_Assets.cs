// Stand-in for TMPro.TMP_FontAsset (TextMesh Pro): a font asset holding its material; no glyphs exist here.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        public Material material;
    }
}
