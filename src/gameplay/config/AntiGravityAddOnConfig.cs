using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    /// <summary>
    /// An anti-gravity add-on sits on the grid node its referenceId names and lifts it.
    /// Bytes: the referencing base (id, transform, referenceId), then lift as a float.
    /// </summary>
    [Serializable]
    public class AntiGravityAddOnConfig : BaseReferencingConfig
    {
        public float lift;

        public AntiGravityAddOnConfig()
        {
        }

        public override void SerializeBytes(BinaryWriter writer)
        {
            base.SerializeBytes(writer);
            writer.Write(lift);
        }

        public override void DeserializeBytes(BinaryReader reader)
        {
            base.DeserializeBytes(reader);
            lift = reader.ReadSingle();
        }
    }
}
