/*
 * Gives a level element a grid column and row, packs both into one ushort after the base id data,
 * and can flip the column or shift the row; packing and unpacking must stay exact inverses.
 */
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [System.Serializable]
    public abstract class BaseGridConfig : BaseIdConfig
    {
        public int gridX;
        public int gridY;

        protected BaseGridConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            // Example: column 3, row 2 is written as 3 + 2 * 11 = 25.
            writer.Write((ushort) (gridX + gridY * 11));
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            var serGridPos = reader.ReadUInt16();
            var step = 11;
            gridX = serGridPos % step;
            gridY = (serGridPos - gridX) / step;
        }

        public override void Mirror()
        {
            var blockCenter = 5;

            // Even rows map column 3 to 7, odd rows map 3 to 6.
            if (gridY % 2 == 0)
            {
                gridX = blockCenter + (blockCenter - gridX);
            }
            else
            {
                var numColumnsInUneven = blockCenter - 1;
                gridX = blockCenter + (numColumnsInUneven - gridX);
            }
        }

        public override void Offset(int lineOffset)
        {
            gridY += lineOffset;
        }
    }
}
