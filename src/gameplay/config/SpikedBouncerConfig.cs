/*
 * Serializable spiked-bouncer config that adds a size and a state to the base transformable
 * fields. Each one is written as a single byte after the base data and read back in the same
 * order.
 */
using System;
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config {

    [Serializable]
    public class SpikedBouncerConfig : BaseTransformableConfig {
        public SpikedBouncerSize size;
        public SpikedBouncerState state;

        public override void SerializeBytes(BinaryWriter writer) {
            base.SerializeBytes(writer);

            // The byte cast keeps only the low 8 bits, so enum values above 255 would not survive
            // a round trip.
            writer.Write((byte)size);
            writer.Write((byte)state);
        }

        public override void DeserializeBytes(BinaryReader reader) {
            base.DeserializeBytes(reader);

            size = (SpikedBouncerSize)reader.ReadByte();
            state = (SpikedBouncerState)reader.ReadByte();
        }
    }
}
