using System;
using System.Collections.Generic;

namespace fenlevio
{
    /// <summary>
    /// An amount of one city resource type. A value type, so a lookup that finds nothing gives a
    /// Common entry with amount 0.
    /// </summary>
    [Serializable]
    public struct Resource
    {
        /// <summary>
        /// Ordered by worth; the values double as indices (Common 0, Rare 1, Epic 2).
        /// </summary>
        public enum Type
        {
            Common,
            Rare,
            Epic
        }

        public Type type;
        public int amount;

        public Resource(Type type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }

        public static List<Type> GetAllTypes()
        {
            return new List<Type> { Type.Common, Type.Rare, Type.Epic };
        }

        public override string ToString()
        {
            return type + ":" + amount;
        }
    }
}
