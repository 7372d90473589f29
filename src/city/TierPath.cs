/*
 * Identifies one tier within a city, branch and level node, and converts it to and from a
 * dash-separated string and a numeric id. The numeric id also serves as the hash code. Equality
 * compares the node path and the tier. Parse returns the default value for any input it cannot
 * read, and that value fails IsValid because its tier is zero.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.city
{
    [Serializable]
    public struct TierPath : IEquatable<TierPath>
    {
        public NodePath nodePath;
        public int tier;

        public TierPath(NodePath nodePath, int tier)
        {
            this.nodePath = nodePath;
            this.tier = tier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="fenlevio.city.TierPath"/> struct.
        /// </summary>
        /// <param name="city">City.</param>
        /// <param name="branch">Branch.</param>
        /// <param name="level">Level.</param>
        /// <param name="tier">Tier.</param>
        public TierPath(int city, int branch, int level, int tier)
        {
            this.nodePath = new NodePath(city, branch, level);
            this.tier = tier;
        }

        public int City
        {
            get { return nodePath.city; }
            set { nodePath.city = value; }
        }

        public int Branch
        {
            get { return nodePath.branch; }
            set { nodePath.branch = value; }
        }

        public int Level
        {
            get { return nodePath.level; }
            set { nodePath.level = value; }
        }

        /// <summary>
        /// The node's id is shifted one decimal place and the tier is added. For example, a node id
        /// of 123 with tier 4 gives 1234. Tier 10 on node 123 gives 1240, the same id as tier 0 on
        /// node 124.
        /// </summary>
        public int ToFormattedId()
        {
            return tier + nodePath.ToFormattedId() * 10;
        }

        public override string ToString()
        {
            // D1 pads the tier to at least one digit and does not cut longer values.
            return string.Format("{0}-{1:D1}", this.nodePath.ToString(), this.tier);
        }

        /// <summary>
        /// Input must split on '-' into exactly four integers. For example, "2-1-5-3" gives city 2,
        /// branch 1, level 5, tier 3. A negative part such as "2-1--5-3" yields five pieces and so
        /// returns the default.
        /// </summary>
        public static TierPath Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return new TierPath();
            }

            string[] splittedString = s.Split(new char[] {'-'});
            if (splittedString.Length != 4)
            {
                return new TierPath();
            }

            var ids = new int[4];
            var parseResult = true;
            // Stops at the first piece that is not an integer, leaving parseResult false so the
            // default value is returned.
            for (var i = 0; i < 4; i++)
            {
                parseResult = int.TryParse(splittedString[i], out ids[i]);
                if (!parseResult)
                {
                    break;
                }
            }

            return parseResult ? new TierPath(ids[0], ids[1], ids[2], ids[3]) : new TierPath();
        }

        /// <summary>
        /// Writes with the indexer, so existing keys in the dictionary are overwritten rather than
        /// causing an exception.
        /// </summary>
        public void AddParametersToTrackingCall(Dictionary<string, object> data)
        {
            data["lvl_cty"] = nodePath.city;
            data["lvl_brch"] = nodePath.branch;
            data["lvl_lvl"] = nodePath.level;
            data["lvl_ep"] = tier;
            data["lvl_id"] = ToFormattedId();
        }

        public bool IsValid()
        {
            return this.nodePath.IsValid() && this.tier > 0;
        }

        public override bool Equals(object other)
        {
            if (!(other is TierPath))
            {
                return false;
            }

            TierPath o = (TierPath) other;
            return this.Equals(o);
        }

        public bool Equals(TierPath other)
        {
            return this.nodePath.Equals(other.nodePath) && this.tier == other.tier;
        }

        /// <summary>
        /// Values that are equal give the same formatted id, which keeps hashing consistent with
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return ToFormattedId();
        }

        public static bool operator ==(TierPath a, TierPath b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(TierPath a, TierPath b)
        {
            return !a.Equals(b);
        }
    }
}
