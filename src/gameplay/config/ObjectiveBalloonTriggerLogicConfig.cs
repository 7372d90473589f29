/*
 * Holds an optional sender id plus a height and left and right border values. They are written
 * after the base logic data as one Int32 and three floats.
 */
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class ObjectiveBalloonTriggerLogicConfig : BaseLogicConfig
    {
        /// <summary>
        /// -1 means no sender; OffsetId shifts only non-negative values, so 5 with offset 20
        /// becomes 25.
        /// </summary>
        public int senderRef = -1;

        public float height;
        public float leftBorder;
        public float rightBorder;

        public ObjectiveBalloonTriggerLogicConfig() { }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);

            writer.Write(senderRef);

            writer.Write(height);
            writer.Write(leftBorder);
            writer.Write(rightBorder);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);

            senderRef = reader.ReadInt32();

            height = reader.ReadSingle();
            leftBorder = reader.ReadSingle();
            rightBorder = reader.ReadSingle();
        }

        public override void OffsetId(int idOffset)
        {
            base.OffsetId(idOffset);

            if (senderRef >= 0)
            {
                senderRef = (senderRef + idOffset);
            }
        }
    }
}
