// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat, TextureWrapMode, ImageConversion and Rendering.TextureDimension (Unity engine): pixel holders; PNG is really read and written.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum TextureDimension
    {
        Unknown = -1,
        None = 0,
        Any = 1,
        Tex2D = 2,
        Tex3D = 3,
        Cube = 4,
        Tex2DArray = 5,
        CubeArray = 6
    }
}

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public virtual TextureDimension dimension { get; set; } = TextureDimension.Tex2D;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color32[] _pixels;
        // The texture the pixels belong to: a copy made by Instantiate (a shallow clone) copies them before its first write.
        Texture2D _pixelsOwner;

        /// <summary>A blank 4x4 texture, as the placeholder for missing art.</summary>
        public Texture2D() : this(4, 4)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        public TextureFormat format { get; private set; }

        void Resize(int w, int h)
        {
            base.width = Math.Max(0, w);
            base.height = Math.Max(0, h);
            // Allocated on the first write: blank placeholders stay cheap.
            _pixels = null;
        }

        public Color GetPixel(int x, int y)
        {
            if (_pixels == null)
            {
                return new Color(0, 0, 0, 0);
            }
            x = Math.Min(Math.Max(x, 0), width - 1);
            y = Math.Min(Math.Max(y, 0), height - 1);
            return _pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                if (_pixels == null)
                {
                    _pixels = new Color32[width * height];
                }
                else if (_pixelsOwner != (object)this)
                {
                    _pixels = (Color32[])_pixels.Clone();
                }
                _pixelsOwner = this;
                _pixels[y * width + x] = color;
            }
        }

        /// <summary>Nothing to upload: the pixels live here.</summary>
        public void Apply()
        {
        }

        /// <summary>Copies pixels of the render target into this texture: nothing is drawn here, so they are clear.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (var y = 0; y < (int)source.height; y++)
            {
                for (var x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, new Color(0, 0, 0, 0));
                }
            }
        }

        /// <summary>Reads a PNG into this texture (size and pixels); false if the data is not a PNG this can read.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h;
            Color32[] pixels;
            if (data == null || !Png.TryDecode(data, out w, out h, out pixels))
            {
                // Unity shows an 8x8 error texture for data it cannot read.
                Resize(8, 8);
                return false;
            }
            Resize(w, h);
            _pixels = pixels;
            _pixelsOwner = this;
            return true;
        }

        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public byte[] EncodeToPNG()
        {
            return Png.Encode(width, height, _pixels ?? new Color32[width * height]);
        }
    }

    public class RenderTexture : Texture
    {
        static readonly Dictionary<long, Stack<RenderTexture>> _pool = new Dictionary<long, Stack<RenderTexture>>();

        /// <summary>The render target that ReadPixels reads from.</summary>
        public static RenderTexture active { get; set; }

        public RenderTexture() : this(256, 256, 0)
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture GetTemporary(int width, int height)
        {
            Stack<RenderTexture> free;
            if (_pool.TryGetValue(((long)width << 32) | (uint)height, out free) && free.Count > 0)
            {
                return free.Pop();
            }
            return new RenderTexture(width, height, 0);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null)
            {
                return;
            }
            var key = ((long)temp.width << 32) | (uint)temp.height;
            Stack<RenderTexture> free;
            if (!_pool.TryGetValue(key, out free))
            {
                _pool[key] = free = new Stack<RenderTexture>();
            }
            free.Push(temp);
        }
    }

    public static class ImageConversion
    {
        /// <summary>No JPEG encoder here: gives the texture as PNG bytes.</summary>
        public static byte[] EncodeToJPG(Texture2D tex)
        {
            return tex.EncodeToPNG();
        }
    }
}
