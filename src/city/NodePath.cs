using System;

namespace fenlevio.city {
	/// <summary>
	/// Identifier for a path in the tree of the city graph.
	/// When stored in an int field, the 3 least significant decimals encode the level,
	/// the next 2 decimals encode the branch number of a node,
	/// and the remaining more significant decimals encode the city number.
	/// this encoding limits one to 999 levels and 99 branches per city.
	/// </summary>
	[System.Serializable]
	public struct NodePath : IEquatable<NodePath> {
		public int city;
		public int branch;
		public int level;

		public NodePath(int city, int branch, int level) {
			this.city = city;
			this.branch = branch;
			this.level = level;
		}

		public bool IsValid() {
			return city > 0 && branch > 0 && level > 0;
		}

		public bool IsOnTheMainBranch() {
			return branch == 1;
		}

		public override string ToString() {
			// D3 only pads, so 12-1-1 prints as 012-001-001 and values over 999 print wider; Parse
			// reads either form.
			return string.Format("{0:D3}-{1:D3}-{2:D3}", city, branch, level);
		}
		public static NodePath Parse(string s) {

			if( string.IsNullOrEmpty(s) ) {
				// Every rejected input yields default(NodePath), all zeros, which IsValid reports
				// as invalid.
				return default(NodePath);
			}

			var components = s.Split('-');
			if( components.Length != 3) {
				return default(NodePath);
			}

			var numbers = new int[3];
			var success = true;
			for( var i = 0; i < 3; i++) {
				success = int.TryParse(components[i], out numbers[i]);
				if( !success ) {
					 break;
				}
			}
			if(success) {
				return new NodePath(numbers[0], numbers[1], numbers[2]);
			}
			return default(NodePath);

		}

		/// <summary>
		/// The formatted id packs city, branch and level into one integer:
		/// level + branch * 1000 + city * 100000
		/// 
		/// - For instance, city = 12, branch = 1, level = 1.
		/// - String form => 012-001-001, int formatted = 1201001
		/// - Use case: store nodes from different branches and cities in the same structure.
		/// - Hash table ID
		/// </summary>
		/// <returns>The formatted identifier.</returns>
		public int ToFormattedId() {
			return this.level + this.branch * 1000 + this.city * 100000;
		}

		/// <summary>
		/// Returns the node path encoded in integer while ignoring branch component.
		/// Useful when nodes should be identified by city and level regardless of their branch.
		/// </summary>
		/// <returns>The city and level.</returns>
		public int ToCityAndLevel() {
			// Level keeps the low three decimals, so city 12, level 1 gives 12001.
			return this.level + this.city * 1000;
		}

		public override bool Equals(object other) {
			// A null or non-NodePath argument is unequal.
			if (!(other is NodePath)) {
				return false;
			}

			var rhs = (NodePath) other;
			return Equals(rhs);
		}

		public bool Equals(NodePath other ) {
			return this.city == other.city && this.branch == other.branch && this.level == other.level;
		}

		public override int GetHashCode() {
			// Equal paths always give equal formatted ids, and Equals still compares every field.
			return this.ToFormattedId();
		}

		public static bool operator ==(NodePath a, NodePath b) {
			return a.Equals(b);
		}

		public static bool operator !=(NodePath a, NodePath b) {
			return !(a.Equals(b));
		}

		/// <summary>
		/// Determines whether this node is further on the main branch than the specified other node.
		/// </summary>
		/// <returns><c>true</c> if this node is further on the main branch than <paramref name="other"/>; otherwise, <c>false</c>.</returns>
		/// <param name="other">Other.</param>
		public bool IsFurtherOnMainBranch(NodePath other) {
			// is a step further on main branch
			if(branch > 1 || other.branch > 1 ) {
				// This only logs; the comparison below still runs and gives a result.
				SBDebug.LogError("Used a node path which is not on the main branch for comparison: " + this.ToFormattedId() + " " + other.ToFormattedId(), null );
			}

			// Branch is ignored and city outranks level, so 002-001-001 counts as further than
			// 001-001-999.
			return city > other.city || (city == other.city && level > other.level);

		}

		public bool IsFurtherOrEqualOnMainBranch(NodePath other) {
			// Equality also compares branch.
			return IsFurtherOnMainBranch(other) || this.Equals(other);
		}

	}
}
