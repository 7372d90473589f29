/*
 * A logic element with a sender reference and a height, both appended after the base logic data as
 * an int32 and a float.
 */
using System;
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class CameraTopTriggerLogicConfig : BaseLogicConfig
    {
        public int senderRef = -1;
        public float height = 0;

        public CameraTopTriggerLogicConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            writer.Write(senderRef);
            writer.Write(height);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            senderRef = reader.ReadInt32();
            height = reader.ReadSingle();
        }

        public override void OffsetId(int idOffset)
        {
            base.OffsetId(idOffset);
            // Only non-negative sender references are shifted, so the default -1 stays -1 after
            // OffsetId.
            if (senderRef >= 0)
            {
                senderRef += idOffset;
            }
        }
    }
}
