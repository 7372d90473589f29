/*
 * Adds a grid group reference to a logic switch, written as a full 32-bit int after the base
 * switch data and shifted along with ids by OffsetId.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public abstract class BaseGridGroupReferencingSwitchConfig : BaseLogicSwitchConfig
    {
        public int gridGroupRef = -1;

        protected BaseGridGroupReferencingSwitchConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            writer.Write(gridGroupRef);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            gridGroupRef = reader.ReadInt32();
        }

        public override void OffsetId(int idOffset)
        {
            base.OffsetId(idOffset);
            // Negative values, including the default -1, stay unchanged.
            if (gridGroupRef >= 0)
            {
                gridGroupRef += idOffset;
            }
        }
    }
}
