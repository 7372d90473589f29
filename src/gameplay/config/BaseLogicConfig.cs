using System;
using System.Collections.Generic;
using System.IO;

namespace fenlevio.gameplay.config
{
    /// <summary>
    /// Base of the level's logic blocks. Bytes: id (short) and whatever the subclass appends;
    /// id lists are a count (int) followed by one int per id.
    /// </summary>
    [Serializable]
    public abstract class BaseLogicConfig : BaseIdConfig
    {
        protected BaseLogicConfig()
        {
        }

        protected static void SerializeIntListBytes(BinaryWriter writer, List<int> list)
        {
            if (list == null)
            {
                writer.Write(0);
                return;
            }

            writer.Write(list.Count);
            for (var i = 0; i < list.Count; i++)
            {
                writer.Write(list[i]);
            }
        }

        protected static List<int> DeserializeIntListBytes(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            var list = new List<int>(count);
            for (var i = 0; i < count; i++)
            {
                list.Add(reader.ReadInt32());
            }

            return list;
        }
    }
}
