/*
 * Gives a logic element on and off references, appended to the base logic data as two 16-bit
 * values in that order and shifted by OffsetId like element ids.
 */
using System;
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public abstract class BaseLogicSwitchConfig : BaseLogicConfig
    {
        public int switchOnRef = -1;
        public int switchOffRef = -1;

        protected BaseLogicSwitchConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            // Narrowed to short, so only values from -32768 to 32767 survive a round trip.
            writer.Write((short) switchOnRef);
            writer.Write((short) switchOffRef);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            switchOnRef = reader.ReadInt16();
            switchOffRef = reader.ReadInt16();
        }

        public override void OffsetId(int idOffset)
        {
            base.OffsetId(idOffset);
            // Only non-negative references move; the default -1 is left as is.
            if (switchOnRef >= 0)
            {
                switchOnRef += idOffset;
            }

            if (switchOffRef >= 0)
            {
                switchOffRef += idOffset;
            }
        }
    }
}
