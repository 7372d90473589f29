/*
 * Level configuration for one bouncer: the transform data from the base class plus the bouncer
 * type, with binary serialization that handles the base fields first and the type after them.
 */
using System;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class BouncerConfig : BaseTransformableConfig {

        //-- Types ----------------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Types

        public enum Type {
            /// <summary>
            /// Invalid is 0, the default of an unset field, and the rest count up to Reactive = 6;
            /// these numbers are what gets stored, so reordering the members changes the meaning of
            /// saved data.
            /// </summary>
            Invalid = 0,
            Rect,
            Round,
            RoundRect,
            Square,
            Triangle,
            Reactive
        }

        #endregion


        //-- Methods --------------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Methods

        public override void SerializeBytes (System.IO.BinaryWriter writer) {
            base.SerializeBytes(writer);
            // The type takes one signed byte and is read back in the same order by
            // DeserializeBytes.
            writer.Write((sbyte)type);
        }

        public override void DeserializeBytes (System.IO.BinaryReader reader) {
            base.DeserializeBytes (reader);
            type = (Type) reader.ReadSByte ();
        }


        #endregion
        


        //-- Properties -----------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Properties

        public Type type;

        #endregion
    }
}
