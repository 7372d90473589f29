/*
 * Describes additive overrides that apply to ranges of cities, branches and levels. Each
 * SingleLevelRangeOverride holds three IntRanges and a string-keyed map of per-tier move
 * additions. The config keeps named overrides, and IntRange.IsInRange tests one value against its
 * bounds.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using city.config;
	using gameplay.config;

	[Serializable]
	public class IntRange
	{
		public int start;
		public int end;

		public bool IsInRange(int value)
		{
			// Both ends are inclusive, so the range 3 to 5 contains 3, 4 and 5. If start is
			// greater than end, no value is in range.
			return value >= start && value <= end;
		}
	}

	[Serializable]
	public class AdditiveLevelTierOverrides
	{
		public int addMoves;

		/// <summary>
		/// The parameterless constructor chains to the other one, so addMoves starts at 0.
		/// </summary>
		public AdditiveLevelTierOverrides() : this(0)
		{

		}

		public AdditiveLevelTierOverrides(int moves = 0)
		{
			this.addMoves = moves;
		}
	}

	[Serializable]
	public class SingleLevelRangeOverride
	{
		public IntRange cityRange = new IntRange();
		public IntRange branchRange = new IntRange();
		public IntRange levelRange = new IntRange();
		public Dictionary<string, AdditiveLevelTierOverrides> tierOverrides = new Dictionary<string, AdditiveLevelTierOverrides>();
	}

	[Serializable]
	public class LevelRangeOverridesConfig : IConfig
	{
		public Dictionary<string, SingleLevelRangeOverride> overrides = new Dictionary<string, SingleLevelRangeOverride>();
	}
}
