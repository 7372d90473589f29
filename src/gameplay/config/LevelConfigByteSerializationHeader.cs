/*
 * Writes and reads the table at the start of a level file: for each element type with at least one
 * element, its count and byte offset, followed by two level-wide flags.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace fenlevio.gameplay.config
{
    public class LevelConfigByteSerializationHeader
    {
        public class HeaderEntry
        {
            public Type type;
            public int count;
            public int offset;
        }

        public readonly List<HeaderEntry> entries = new List<HeaderEntry>();
        public bool hasReactiveBouncers;
        public bool hasHelicopters;

        public void SerializeBytes(BinaryWriter writer)
        {
            // Zero-count entries are dropped, so readers find no entry and report a count of 0 for
            // that type.
            var nonEmptyEntries = entries.FindAll((HeaderEntry e) => e.count != 0);
            writer.Write(nonEmptyEntries.Count);
            foreach (var e in nonEmptyEntries)
            {
                int typeIdx =
                    LevelConfigByteSerializationConstants.SERIALIZABLE_ELEMENTS.IndexOf(e.type);

                // Types are written as their index in SERIALIZABLE_ELEMENTS, so that list's order
                // must match between writing and reading; each entry takes 9 bytes, so two entries
                // give 4 + 18 + 2 = 24 header bytes.
                writer.Write((byte) typeIdx);
                writer.Write(e.count);
                writer.Write(e.offset);
            }

            writer.Write(hasReactiveBouncers);
            writer.Write(hasHelicopters);
        }

        public void DeserializeBytes(BinaryReader reader)
        {
            entries.Clear();
            var num = reader.ReadInt32();
            for (var i = 0; i < num; i++)
            {
                var typeIdx = reader.ReadByte();
                var type = LevelConfigByteSerializationConstants.SERIALIZABLE_ELEMENTS[typeIdx];
                var entry = new HeaderEntry();
                entry.type = type;
                entry.count = reader.ReadInt32();
                entry.offset = reader.ReadInt32();
                entries.Add(entry);
            }


            hasReactiveBouncers = reader.ReadBoolean();
            hasHelicopters = reader.ReadBoolean();
        }
    }
}
