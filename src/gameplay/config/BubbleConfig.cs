/*
 * A grid bubble with color group flags, a black flag, a weak-connecting flag and a hinge; the
 * flags are packed into one byte written after the grid position and before the hinge data.
 */
using System;
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class BubbleConfig : BaseGridConfig
    {
        public bool isWeakConnecting;
        public bool isBlack;

        public bool[] colorGroupsMask = new bool[5];

        public HingeConfig hinge = new HingeConfig();

        public BubbleConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            byte bitconfig = 0;
            for (var i = 0; i < colorGroupsMask.Length; i++)
            {
                // Mask entry i sets bit i, so the five default entries use bits 0 to 4; example:
                // entries 0 and 2 set with isBlack gives 0x01 | 0x04 | 0x40 = 0x45.
                bitconfig |= (byte) ((colorGroupsMask[i] ? 1 : 0) << i);
            }

            if (isBlack)
            {
                bitconfig = (byte) (bitconfig | 0x40);
            }

            if (isWeakConnecting)
            {
                bitconfig = (byte) (bitconfig | 0x80);
            }

            writer.Write(bitconfig);
            hinge.SerializeBytes(writer);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            byte bitconfig = reader.ReadByte();
            for (var i = 0; i < colorGroupsMask.Length; i++)
            {
                colorGroupsMask[i] = (bitconfig & (1 << i)) != 0;
            }

            // Hinge data follows the flag byte, matching the write order.
            hinge.DeserializeBytes(reader);
            isBlack = (bitconfig & 0x40) != 0;
            isWeakConnecting = (bitconfig & 0x80) != 0;
        }
    }
}
