/*
 * Provides plain serializable copies of Unity vector and quaternion fields and a TransformConfig
 * that applies position, rotation and scale to a Transform's local values and packs them
 * compactly: two floats for position, a flag byte, then only the rotation or scale parts that
 * differ from the defaults.
 */
using System.IO;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [System.Serializable]
    public struct Vec2
    {
        public float x, y;

        public static Vec2 FromVector3(Vector3 v)
        {
            return new Vec2 {x = v.x, y = v.y};
        }

        public Vector3 ToVector3()
        {
            // z is 0 for positions but 1 in ToScaleVector3, so applying a scale never flattens the
            // z axis.
            return new Vector3(x, y, 0);
        }

        public Vector3 ToScaleVector3()
        {
            return new Vector3(x, y, 1);
        }
    }

    [System.Serializable]
    public struct Quat
    {
        public float x, y, z, w;

        public static Quat FromQuaternion(Quaternion q)
        {
            return new Quat {x = q.x, y = q.y, z = q.z, w = q.w};
        }

        public Quaternion ToQuaternion()
        {
            return new Quaternion(x, y, z, w);
        }
    }

    [System.Serializable]
    public class TransformConfig
    {
        public Vec2 pos;
        public Quat rot;
        public Vec2 scl;

        public TransformConfig()
        {
        }

        public void ApplyTo(Transform transform)
        {
            transform.localPosition = pos.ToVector3();
            transform.localRotation = rot.ToQuaternion();
            transform.localScale = scl.ToScaleVector3();
        }

        public void SerializeBytes(BinaryWriter writer)
        {
            writer.Write(pos.x);
            writer.Write(pos.y);

            // Rotation counts as zero only when the z euler angle equals 0 exactly; x and y
            // rotation are not considered.
            var savedRotationIsZero = rot.ToQuaternion().eulerAngles.z == 0;
            var sclXIsOne = scl.x == 1;
            var sclYIsOne = scl.y == 1;
            byte flag = 0;
            if (!savedRotationIsZero)
            {
                flag |= 1;
            }

            if (!sclXIsOne)
            {
                flag |= 2;
            }

            if (!sclYIsOne)
            {
                flag |= 4;
            }

            writer.Write(flag);

            if (!savedRotationIsZero)
            {
                // Only z and w are stored, as shorts scaled by 10000, so rotations are kept only
                // about the z axis; example: 90 degrees gives z = w = 0.7071, written as 7071.
                var qz = Mathf.RoundToInt(rot.ToQuaternion().z * 10000);
                var qw = Mathf.RoundToInt(rot.ToQuaternion().w * 10000);
                writer.Write((short) qz);
                writer.Write((short) qw);
            }

            if (!sclXIsOne)
            {
                // Scale keeps three decimals: 1.5 is written as 1500; only values from -32.768 to
                // 32.767 fit the short.
                var sclX = Mathf.RoundToInt(scl.x * 1000);
                writer.Write((short) sclX);
            }

            if (!sclYIsOne)
            {
                var sclY = Mathf.RoundToInt(scl.y * 1000);
                writer.Write((short) sclY);
            }
        }

        public virtual void DeserializeBytes(BinaryReader reader)
        {
            pos.x = reader.ReadSingle();
            pos.y = reader.ReadSingle();

            // Defaults are identity rotation and unit scale, so parts absent from the flag byte
            // read back as those values.
            var qX = 0f;
            rot.x = 0;
            var qY = 0f;
            rot.y = 0;
            var qZ = 0f;
            rot.z = 0;
            var qW = 1f;
            rot.w = 1;
            scl.x = 1;
            scl.y = 1;

            byte flag = reader.ReadByte();

            var rotIsSerialized = (flag & 1) != 0;
            var sclXIsSerialized = (flag & 2) != 0;
            var sclYIsSerialized = (flag & 4) != 0;

            if (rotIsSerialized)
            {
                // 7071 reads back as 0.7071, and the quaternion is rebuilt with x and y at 0.
                qZ = reader.ReadInt16() / 10000f;
                qW = reader.ReadInt16() / 10000f;
                rot = Quat.FromQuaternion(new Quaternion(qX, qY, qZ, qW));
            }

            if (sclXIsSerialized)
            {
                scl.x = reader.ReadInt16() / 1000f;
            }

            if (sclYIsSerialized)
            {
                scl.y = reader.ReadInt16() / 1000f;
            }
        }
    }
}
