/*
 * Loads an image with an HTTP GET and turns it into a Sprite covering the whole decoded texture.
 * The module is registered under typeof(Sprite). The conversion happens when the operation's
 * result is first read after the request completes.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Alsanor.RawContent.Loading
{
    public class SpriteAssetLoadModule : BaseAssetLoadModule
    {
        public override System.Type GetTargetType()
        {
            return typeof(Sprite);
        }

        public override IDynamicLoadOperation CreateLoadOperation(string url)
        {
            return new SpriteLoadOperation(url);
        }

        private class SpriteLoadOperation : BaseAssetLoadModule.UnityWebRequestLoadOperation<Sprite>
        {
            public SpriteLoadOperation(string url) : base(url)
            {
            }

            protected override UnityWebRequest CreateRequest(string url)
            {
                return UnityWebRequest.Get(url);
            }

            protected override Sprite GetResult()
            {
                return ParseSpriteFromWebRequest(_request);
            }

            private static Sprite ParseSpriteFromWebRequest(UnityWebRequest www)
            {
                byte[] data = www.downloadHandler.data;
                // The 0×0 size is a placeholder; LoadImage resizes the texture to match the
                // decoded image.
                Texture2D texture2D = new Texture2D(0, 0, TextureFormat.RGBA32, false);
                // Passing true marks the texture non-readable after upload, which frees its
                // CPU-side copy.
                texture2D.LoadImage(data, true);

                if (texture2D != null)
                {
                    Rect rect = new Rect(0f, 0f, texture2D.width, texture2D.height);
                    Vector2 pivot = new Vector2(0.5f, 0.5f);

                    // Pivot at the centre, 100 pixels per unit, full-rect mesh and no border.
                    // Example: a 256×128 image gives a sprite 2.56 by 1.28 units.
                    Sprite sprite = Sprite.Create(texture2D, rect, pivot, 100f, 0u, SpriteMeshType.FullRect, Vector4.zero);
                    return sprite;
                }

                return null;
            }
        }
    }
}
