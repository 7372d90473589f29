/*
 * Adds one referenceId to a transformable element, stored as a 16-bit value after the base
 * transform data and shifted by OffsetId only when non-negative, so the default -1 survives id
 * offsetting.
 */
using System;
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public abstract class BaseReferencingConfig : BaseTransformableConfig
    {
        public int referenceId = -1;

        protected BaseReferencingConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            writer.Write((short) referenceId);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            // Read back sign-extended from short, so -1 round-trips unchanged.
            referenceId = reader.ReadInt16();
        }

        public override void OffsetId(int idOffset)
        {
            base.OffsetId(idOffset);
            if (referenceId >= 0)
            {
                referenceId += idOffset;
            }
        }
    }
}
