using System;
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Sets the rules by which new cannon bubbles will spawn.
	/// </summary>
	public class CannonRule
	{
		/// <summary>
		/// Caps how many times a colour may repeat in one sequence when one weight dwarfs the
		/// smallest.
		/// </summary>
		const float MAX_TIMES_IN_SEQUENCE = 10000f;
		readonly CannonSpawningRuleConfig _config;
		protected List<ColorState> _colorStates;

		/// <summary>
		/// Per-colour bookkeeping for the current sequence; only colours with a weight above zero
		/// get one.
		/// </summary>
		protected class ColorState
		{
			// Which color this state represents
			public BubbleColor color;
			
			// how many times this color has spawned in the current sequence
			public int timesUsedInThisSequence;
			
			// max number of times this color can spawn in a sequence
			public int maxTimesInSequence;
			
			// The probability weight with which this color should spawn
			public float probability;
		}

		/// <summary>
		/// Constructor for the cannon rule
		/// </summary>
		/// <param name="groupToColorMap">Maps the colors of the config to the
		/// corresponding colors of the levels</param>
		public CannonRule(CannonSpawningRuleConfig config, Dictionary<ColorGroup, BubbleColor>
			groupToColorMap)
		{
			_config = config;
			Setup(groupToColorMap);
		}

		/// <summary>
		/// Returns the next color of the cannon based on the rules given by the config.
		/// </summary>
		public virtual BubbleColor GetNextColor(BubbleColorHashSet colorsToChooseFrom, 
			BubbleColorHashSet colorsToAvoid)
		{
			return GetColorFromConfig(colorsToChooseFrom, colorsToAvoid);
		}

		/// <summary>
		/// Checks whether the rule contains any of the given colors
		/// </summary>
		public bool ContainsColors(BubbleColorHashSet colors)
		{
			var contains = false;
			foreach (var state in _colorStates)
			{
				if (colors.Contains(state.color))
				{
					contains = true;
					break;
				}
			}
			return contains;
		}
		
		/// <summary>
		/// Checks whether the rule contains the given color
		/// </summary>
		public bool ContainsColor(BubbleColor color)
		{
			return _colorStates.Exists(s => s.color == color);
		}
		
		/// <summary>
		/// Tells whether this rule should spawn colors that are useful or not.
		/// </summary>
		public virtual bool IsAllowedToMakeColorUseful { get { return true; } }

		public CannonSpawningRuleConfig config { get { return _config; } }

		#region Setup

		void Setup(Dictionary<ColorGroup, BubbleColor> groupToColorMap)
		{
			_colorStates = new List<ColorState>();
			// The probability array index is cast to a ColorGroup, so its order must follow the
			// ColorGroup values, and each group with a weight above zero needs an entry in the
			// map.
			for (var i = 0; i < _config.spawningProbabilities.Length; i++)
			{
				if (_config.spawningProbabilities[i] > 0f)
				{
					_colorStates.Add(new ColorState
					{
						color = groupToColorMap[(ColorGroup)i],
						timesUsedInThisSequence = 0,
						probability = _config.spawningProbabilities[i]
					});
				}
			}
			CalculateMaxSpawnNumbers();
		}

		#endregion

		#region Internal

		BubbleColor GetColorFromConfig(BubbleColorHashSet colorsToChooseFrom, 
			BubbleColorHashSet colorsToAvoid)
		{
			var color = GetNextColorState(colorsToChooseFrom, colorsToAvoid);
			// The count goes up before the end-of-sequence check, so the bubble just spawned
			// counts towards resetting the sequence.
			color.timesUsedInThisSequence++;
			CheckEndOfSequenceAfterSpawn(colorsToChooseFrom, colorsToAvoid);

			return color.color;
		}

		ColorState GetNextColorState(BubbleColorHashSet colorsToChooseFrom, 
			BubbleColorHashSet colorsToAvoid)
		{
			var availableColors = new List<ColorState>();
			var allowedColors = new List<ColorState>();
			var totalProbabilityValue = 0f;
			
			foreach (var state in _colorStates)
			{
				if (colorsToChooseFrom.Contains(state.color))
				{
					allowedColors.Add(state);
				
					if (state.probability > 0 && state.timesUsedInThisSequence < state.maxTimesInSequence)
					{
						// If the choose and avoid sets are equal, avoiding would exclude
						// everything, so the avoid set is ignored.
						if (colorsToChooseFrom.IsEqualTo(colorsToAvoid) || !colorsToAvoid.Contains(state.color))
						{
							availableColors.Add(state);
							totalProbabilityValue += state.probability;
						}
					}
				}
			}

			// With nothing weighted left, it falls back to any colour allowed on the board,
			// ignoring the sequence limits.
			return totalProbabilityValue > 0f 
				? ChoseColorFromStateProbabilities(availableColors, totalProbabilityValue) 
				: ChooseColorFromSet(allowedColors);
		}

		ColorState ChoseColorFromStateProbabilities(List<ColorState> availableColors, 
			float totalProbabilityValue)
		{
			ColorState color = null;

			// Weighted pick: with weights 3 and 1 the total is 4, so a roll up to 3 gives the
			// first colour and a roll above 3 gives the second.
			var selectedValue = UnityEngine.Random.value * totalProbabilityValue;
			var partialValue = 0f;
			for (var j = 0; j < availableColors.Count; j++)
			{
				if (availableColors[j].probability > 0)
				{
					partialValue += availableColors[j].probability;
					if (selectedValue <= partialValue)
					{
						color = availableColors[j];
						break;
					}
				}
			}

			// Covers the case where no entry is found, such as float rounding leaving the roll
			// just above the summed weights.
			return color ?? ChooseColorFromSet(availableColors);
		}

		ColorState ChooseColorFromSet(List<ColorState> availableColors)
		{
			// If the list is empty, any configured colour may come back, even one that is not on
			// the board.
			var spawnColorState = _colorStates[UnityEngine.Random.Range(0, _colorStates.Count)];
			if (availableColors.Count > 0)
			{
				var firstAvailable = ListExtensions.Any(availableColors);
				for (var j = 0; j < _colorStates.Count; j++)
				{
					if (_colorStates[j] == firstAvailable)
					{
						spawnColorState = _colorStates[j];
						break;
					}
				}
			}
			return spawnColorState;
		}

		void CheckEndOfSequenceAfterSpawn(BubbleColorHashSet colorsToChooseFrom, 
			BubbleColorHashSet colorsToAvoid)
		{
			var anyAvailable = false;
			var atMaxTimes = false;
			for (var index = 0; index < _colorStates.Count; index++)
			{
				// A colour counts as still available only if it is under its limit, allowed, and
				// not avoided.
				if (_colorStates[index].timesUsedInThisSequence < _colorStates[index].maxTimesInSequence
				    && colorsToChooseFrom.Contains(_colorStates[index].color)
				    && !colorsToAvoid.Contains(_colorStates[index].color))
				{
					anyAvailable = true;
				}
				else if (_colorStates[index].timesUsedInThisSequence > _colorStates[index].maxTimesInSequence)
				{
					atMaxTimes = true;
				}
			}

			// The sequence starts over when no colour is left or a count went past its limit, so
			// every colour gets its full allowance again.
			if (!anyAvailable || atMaxTimes)
			{
				for (var j = 0; j < _colorStates.Count; j++)
				{
					_colorStates[j].timesUsedInThisSequence = 0;
				}
			}
		}

		/// <summary>
		/// A colour's limit is its weight divided by the smallest weight, rounded: weights 0.5 and
		/// 0.25 allow 2 and 1 spawns per sequence.
		/// </summary>
		void CalculateMaxSpawnNumbers()
		{
			ColorState min = null;
			foreach (var color in _colorStates)
			{
				if (min == null || color.probability < min.probability)
				{
					min = color;
				}
			}

			if (min != null)
			{
				foreach (var color in _colorStates)
				{
					var result = UnityEngine.Mathf.Clamp(color.probability / min.probability, 0f, MAX_TIMES_IN_SEQUENCE);
					color.maxTimesInSequence = UnityEngine.Mathf.RoundToInt(result);
				}
			}
		}

		#endregion
	}
}
