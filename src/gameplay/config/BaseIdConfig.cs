using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    /// <summary>
    /// Base of every level element config: an id that is unique within the level. In the byte
    /// form the id is a short, so only ids within -32768..32767 round-trip.
    /// </summary>
    [Serializable]
    public abstract class BaseIdConfig
    {
        public int id;

        protected BaseIdConfig()
        {
        }

        public virtual void SerializeBytes(BinaryWriter writer)
        {
            writer.Write((short) id);
        }

        public virtual void DeserializeBytes(BinaryReader reader)
        {
            id = reader.ReadInt16();
        }

        /// <summary>
        /// Shifts the id, and in subclasses every id the element refers to, so the elements of
        /// several segments can live in one level.
        /// </summary>
        public virtual void OffsetId(int idOffset)
        {
            id += idOffset;
        }

        /// <summary>
        /// Mirrors the element from left to right. The base has no position, so nothing moves.
        /// </summary>
        public virtual void Mirror()
        {
        }

        /// <summary>
        /// Moves the element up by the given number of grid rows. The base has no position.
        /// </summary>
        public virtual void Offset(int lineOffset)
        {
        }
    }
}
