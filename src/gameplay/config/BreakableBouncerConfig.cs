/*
 * A transformable bouncer element that records its shape variant as one byte after the base
 * transform data.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class BreakableBouncerConfig : BaseTransformableConfig
    {
        public enum Type
        {
            Round,
            RoundBig,
            Rect,
            Square
        }

        public Type type;

        public BreakableBouncerConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            // The byte is the enum's ordinal, so reordering Type changes the meaning of saved
            // levels.
            writer.Write((byte) type);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            type = (Type) reader.ReadByte();
        }
    }
}
