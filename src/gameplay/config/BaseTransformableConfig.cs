using System;
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    /// <summary>
    /// An element placed freely in the level by its transform. Bytes: id (short), then the
    /// transform.
    /// </summary>
    [Serializable]
    public abstract class BaseTransformableConfig : BaseIdConfig
    {
        public TransformConfig transform;

        protected BaseTransformableConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            if (transform == null)
            {
                transform = new TransformConfig {rot = new Quat {w = 1}, scl = new Vec2 {x = 1, y = 1}};
            }

            transform.SerializeBytes(writer);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            if (transform == null)
            {
                transform = new TransformConfig();
            }

            transform.DeserializeBytes(reader);
        }

        /// <summary>
        /// Mirrors around the middle of the grid (x = 5.5, the centre of column 5 on even rows),
        /// matching BaseGridConfig.Mirror; a rotation about z turns the other way.
        /// </summary>
        public override void Mirror()
        {
            if (transform == null)
            {
                return;
            }

            transform.pos.x = HexGrid.NUM_COLUMNS * HexGrid.CELL_WIDTH - transform.pos.x;
            var euler = transform.rot.ToQuaternion().eulerAngles;
            transform.rot = Quat.FromQuaternion(Quaternion.Euler(0, 0, -euler.z));
        }

        public override void Offset(int lineOffset)
        {
            if (transform == null)
            {
                return;
            }

            transform.pos.y += lineOffset * HexGrid.CELL_HEIGHT;
        }
    }
}
