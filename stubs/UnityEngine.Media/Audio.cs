// Stand-in for UnityEngine.AudioClip and AudioType (Unity engine): a named clip with a length; nothing is heard.
namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20
    }

    public class AudioClip : Object
    {
        /// <summary>A blank clip (no samples), as the placeholder for missing audio.</summary>
        public AudioClip()
        {
            name = "";
        }

        /// <summary>Seconds of sound.</summary>
        public float length { get; internal set; }

        /// <summary>A clip from downloaded bytes: a WAV header gives the length; other formats are not decoded (length 0).</summary>
        internal static AudioClip FromBytes(string name, byte[] data, AudioType type)
        {
            var clip = new AudioClip { name = name };
            if (data != null && data.Length >= 44 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F' && data[8] == 'W' && data[9] == 'A' && data[10] == 'V' && data[11] == 'E')
            {
                // Walk the chunks for "fmt " (byte rate) and "data" (size).
                var offset = 12;
                var byteRate = 0;
                while (offset + 8 <= data.Length)
                {
                    var size = System.BitConverter.ToInt32(data, offset + 4);
                    var id = System.Text.Encoding.ASCII.GetString(data, offset, 4);
                    if (id == "fmt " && offset + 20 <= data.Length)
                    {
                        byteRate = System.BitConverter.ToInt32(data, offset + 16);
                    }
                    else if (id == "data" && byteRate > 0)
                    {
                        clip.length = (float)size / byteRate;
                        break;
                    }
                    if (size < 0)
                    {
                        break;
                    }
                    offset += 8 + size + (size & 1);
                }
            }
            return clip;
        }
    }
}
