// Stand-in helper for the PNG reading and writing behind UnityEngine.Texture2D.LoadImage/EncodeToPNG (Unity engine): 8-bit PNG, written from the PNG specification.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] _crcTable;

        static uint Crc(byte[] data, int offset, int count, uint crc = 0xffffffffu)
        {
            if (_crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    var c = n;
                    for (var k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xedb88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                _crcTable = table;
            }
            for (var i = 0; i < count; i++)
            {
                crc = _crcTable[(crc ^ data[offset + i]) & 0xff] ^ (crc >> 8);
            }
            return crc;
        }

        static uint ReadUInt(byte[] d, int o)
        {
            return (uint)(d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]);
        }

        static void WriteUInt(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var chunk = new byte[4 + data.Length];
            for (var i = 0; i < 4; i++)
            {
                chunk[i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 4, data.Length);
            WriteUInt(s, (uint)data.Length);
            s.Write(chunk, 0, chunk.Length);
            WriteUInt(s, Crc(chunk, 0, chunk.Length) ^ 0xffffffffu);
        }

        /// <summary>RGBA, 8 bits a channel, no filtering. Texture rows run bottom-up, PNG rows top-down.</summary>
        public static byte[] Encode(int width, int height, Color32[] pixels)
        {
            var output = new MemoryStream();
            output.Write(Signature, 0, Signature.Length);
            var header = new byte[13];
            header[0] = (byte)(width >> 24); header[1] = (byte)(width >> 16); header[2] = (byte)(width >> 8); header[3] = (byte)width;
            header[4] = (byte)(height >> 24); header[5] = (byte)(height >> 16); header[6] = (byte)(height >> 8); header[7] = (byte)height;
            header[8] = 8;
            header[9] = 6;
            WriteChunk(output, "IHDR", header);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 4];
                for (var y = height - 1; y >= 0; y--)
                {
                    for (var x = 0; x < width; x++)
                    {
                        var p = pixels[y * width + x];
                        row[1 + x * 4] = p.r;
                        row[2 + x * 4] = p.g;
                        row[3 + x * 4] = p.b;
                        row[4 + x * 4] = p.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(output, "IDAT", raw.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        /// <summary>Reads 8-bit grey, grey+alpha, RGB, RGBA and palette PNGs (not interlaced).</summary>
        public static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = height = 0;
            pixels = null;
            if (data.Length < 33)
            {
                return false;
            }
            for (var i = 0; i < Signature.Length; i++)
            {
                if (data[i] != Signature[i])
                {
                    return false;
                }
            }
            int bitDepth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, alphas = null;
            var idat = new MemoryStream();
            var offset = 8;
            while (offset + 8 <= data.Length)
            {
                var length = (int)ReadUInt(data, offset);
                var type = System.Text.Encoding.ASCII.GetString(data, offset + 4, 4);
                var start = offset + 8;
                if (length < 0 || start + length > data.Length)
                {
                    return false;
                }
                if (type == "IHDR")
                {
                    width = (int)ReadUInt(data, start);
                    height = (int)ReadUInt(data, start + 4);
                    bitDepth = data[start + 8];
                    colorType = data[start + 9];
                    interlace = data[start + 12];
                }
                else if (type == "PLTE")
                {
                    palette = new byte[length];
                    Array.Copy(data, start, palette, 0, length);
                }
                else if (type == "tRNS")
                {
                    alphas = new byte[length];
                    Array.Copy(data, start, alphas, 0, length);
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, start, length);
                }
                else if (type == "IEND")
                {
                    break;
                }
                offset = start + length + 4;
            }
            int channels;
            switch (colorType)
            {
                case 0: channels = 1; break;
                case 2: channels = 3; break;
                case 3: channels = 1; break;
                case 4: channels = 2; break;
                case 6: channels = 4; break;
                default: return false;
            }
            // Only 8-bit, non-interlaced images get past this check. Other bit depths (1, 2, 4 or
            // 16) and Adam7-interlaced files make TryDecode return false, while Unity's LoadImage
            // also decodes PNGs of those kinds.
            if (bitDepth != 8 || interlace != 0 || width <= 0 || height <= 0 || (colorType == 3 && palette == null))
            {
                return false;
            }
            var stride = width * channels;
            var raw = new byte[(stride + 1) * height];
            try
            {
                idat.Position = 0;
                using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    var read = 0;
                    int n;
                    while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0)
                    {
                        read += n;
                    }
                    if (read < raw.Length)
                    {
                        return false;
                    }
                }
            }
            catch (InvalidDataException)
            {
                return false;
            }
            var current = new byte[stride];
            var previous = new byte[stride];
            pixels = new Color32[width * height];
            for (var y = 0; y < height; y++)
            {
                var rowStart = y * (stride + 1);
                var filter = raw[rowStart];
                for (var i = 0; i < stride; i++)
                {
                    int a = i >= channels ? current[i - channels] : 0;
                    int b = previous[i];
                    int c = i >= channels ? previous[i - channels] : 0;
                    int x = raw[rowStart + 1 + i];
                    switch (filter)
                    {
                        case 1: x += a; break;
                        case 2: x += b; break;
                        case 3: x += (a + b) / 2; break;
                        case 4:
                            var p = a + b - c;
                            int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                            x += pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                            break;
                    }
                    current[i] = (byte)x;
                }
                // PNG rows run top-down, texture rows bottom-up.
                var target = (height - 1 - y) * width;
                for (var px = 0; px < width; px++)
                {
                    var i = px * channels;
                    Color32 color;
                    switch (colorType)
                    {
                        case 0: color = new Color32(current[i], current[i], current[i], 255); break;
                        case 2: color = new Color32(current[i], current[i + 1], current[i + 2], 255); break;
                        case 3:
                            var index = current[i];
                            if (index * 3 + 2 >= palette.Length)
                            {
                                return false;
                            }
                            color = new Color32(palette[index * 3], palette[index * 3 + 1], palette[index * 3 + 2], alphas != null && index < alphas.Length ? alphas[index] : (byte)255);
                            break;
                        case 4: color = new Color32(current[i], current[i], current[i], current[i + 1]); break;
                        default: color = new Color32(current[i], current[i + 1], current[i + 2], current[i + 3]); break;
                    }
                    pixels[target + px] = color;
                }
                var swap = previous;
                previous = current;
                current = swap;
            }
            return true;
        }
    }
}
