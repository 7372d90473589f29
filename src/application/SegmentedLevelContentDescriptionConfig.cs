using System.Collections.Generic;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.application
{
	/// <summary>
	/// Chooses the segmented level variants per city and objective, and which regular levels get
	/// replaced by them.
	/// </summary>
	public class SegmentedLevelContentDescriptionConfig : ScriptableObject
	{
		/// <summary>
		/// Used to replace content in line with the stage generator, 
		/// allows to keep the flexibility with the amount of segmented levels and the result of old level generations
		/// </summary>
		private const int REPLACEMENT_SEED = 72856;
		/// <summary>
		/// Since each seed has it's own distribution of amount of cities covered, we need to sum up
		/// all those to know how many cities are covered via all selection seeds
		/// </summary>
		private const int AMOUNT_OF_CITIES_COVERED_BY_SELECTION_SEEDS = 5097;

		/// <summary>
		/// The first element of the array contains a seed. 
		/// The second element tells how many cities the seed covers.
		/// </summary>
		private static readonly int[][] SELECTION_SEEDS_WITH_CITY_AMOUNT = 
		{
			new int[] { 256384, 63 },
			new int[] { 395529, 62 },
			new int[] { 547811, 62 },
			new int[] { 621718, 62 },
			new int[] { 694074, 58 },
			new int[] { 172212, 59 },
			new int[] { 148007, 57 },
			new int[] { 91423, 56 },
			new int[] { 515082, 55 },
			new int[] { 849468, 55 },
			new int[] { 343864, 55 },
			new int[] { 17943, 55 },
			new int[] { 487247, 54 },
			new int[] { 218833, 54 },
			new int[] { 826763, 54 },
			new int[] { 100579, 53 },
			new int[] { 656317, 53 },
			new int[] { 119304, 53 },
			new int[] { 83360, 53 },
			new int[] { 824536, 53 },
			new int[] { 955503, 52 },
			new int[] { 290964, 52 },
			new int[] { 363701, 51 },
			new int[] { 160955, 51 },
			new int[] { 894129, 51 },
			new int[] { 19623, 51 },
			new int[] { 388542, 51 },
			new int[] { 509377, 51 },
			new int[] { 59341, 51 },
			new int[] { 905050, 51 },
			new int[] { 155493, 50 },
			new int[] { 148981, 50 },
			new int[] { 519270, 50 },
			new int[] { 477385, 50 },
			new int[] { 646158, 50 },
			new int[] { 208689, 50 },
			new int[] { 918262, 50 },
			new int[] { 555445, 50 },
			new int[] { 90873, 50 },
			new int[] { 833395, 50 },
			new int[] { 440085, 50 },
			new int[] { 276434, 50 },
			new int[] { 575510, 50 },
			new int[] { 136372, 50 },
			new int[] { 115019, 49 },
			new int[] { 92288, 49 },
			new int[] { 337415, 49 },
			new int[] { 610014, 49 },
			new int[] { 247052, 49 },
			new int[] { 549932, 49 },
			new int[] { 253599, 48 },
			new int[] { 376491, 49 },
			new int[] { 715826, 48 },
			new int[] { 666303, 48 },
			new int[] { 62396, 48 },
			new int[] { 871467, 48 },
			new int[] { 461199, 48 },
			new int[] { 143044, 48 },
			new int[] { 892001, 48 },
			new int[] { 16507, 48 },
			new int[] { 727444, 48 },
			new int[] { 515100, 48 },
			new int[] { 574913, 48 },
			new int[] { 701950, 48 },
			new int[] { 135051, 48 },
			new int[] { 967101, 48 },
			new int[] { 969719, 48 },
			new int[] { 389565, 48 },
			new int[] { 113653, 47 },
			new int[] { 455323, 47 },
			new int[] { 478201, 47 },
			new int[] { 638685, 47 },
			new int[] { 147649, 47 },
			new int[] { 218467, 47 },
			new int[] { 119036, 47 },
			new int[] { 756860, 47 },
			new int[] { 508245, 47 },
			new int[] { 185699, 47 },
			new int[] { 100585, 47 },
			new int[] { 79773, 47 },
			new int[] { 254668, 47 },
			new int[] { 311470, 47 },
			new int[] { 550310, 47 },
			new int[] { 135280, 47 },
			new int[] { 679518, 47 },
			new int[] { 544960, 47 },
			new int[] { 807160, 47 },
			new int[] { 620188, 47 },
			new int[] { 555582, 47 },
			new int[] { 654992, 47 },
			new int[] { 114169, 47 },
			new int[] { 430998, 47 },
			new int[] { 848735, 47 },
			new int[] { 209039, 47 },
			new int[] { 905055, 47 },
			new int[] { 965230, 47 },
			new int[] { 730731, 46 },
			new int[] { 54604, 46 },
			new int[] { 919385, 46 },
			new int[] { 568153, 46 }
		};

		/// <summary>
		/// Holds a list classifying some segmented level config into an objective.
		/// </summary>
		public List<SegmentedLevelsOfObjective> segmentedLevelsOfObjective = new List<SegmentedLevelsOfObjective>();

		/// <summary>
		/// Only objectives with a configured list get an entry, so callers must expect missing
		/// keys.
		/// </summary>
		public Dictionary<ObjectiveType, Queue<SegmentedLevelConfig>> GetSegmentedLevelConfigsForAllObjectives(int cityIndex, int amountOfLevelsPerObjective)
		{
			// cityIndex is passed by ref and becomes relative to the chosen seed before it is used
			// to vary the draws.
			int seed = GetSeedForCity(ref cityIndex, SELECTION_SEEDS_WITH_CITY_AMOUNT, AMOUNT_OF_CITIES_COVERED_BY_SELECTION_SEEDS);
			Dictionary<ObjectiveType, Queue<SegmentedLevelConfig>> result = new Dictionary<ObjectiveType, Queue<SegmentedLevelConfig>>();
			// Every objective uses the same city seed; the per-objective draw differs only by the
			// objective's own level list.
			List<ObjectiveType> constants = EnumUtils.GetValues<ObjectiveType>();

			for (int i = 0; i < constants.Count; ++i)
			{
				var objectiveType = constants[i];
				var segmentedLevels = GetSegmentedLevelConfigsForObjective(objectiveType, cityIndex, amountOfLevelsPerObjective, seed);
				if (segmentedLevels != null)
					result[objectiveType] = segmentedLevels;
			}

			return result;
		}

		/// <summary>
		/// Determines a seed as random state for the level generation (let it determine the generated levels)
		/// </summary>
		/// <param name="cityIndex"></param>
		/// <param name="selectionSeeds"></param>
		public static int GetSeedForCity(ref int cityIndex, int[][] selectionSeeds, int amountOfCitiesCovered)
		{
			int result = 0;
			// Wraps so that indexes past the covered total start again at the first seed;
			// amountOfCitiesCovered must be above zero.
			cityIndex = cityIndex % amountOfCitiesCovered;

			//we go through all selection seeds (to find the one appropriate to the city index)
			int coveredCitiesByPreviousSeed = 0; 
			for (int i = 0; i < selectionSeeds.Length; ++i)
			{
				//  selectionSeeds[i][0] is the seed value
				//  selectionSeeds[i][1] tells how many cities the seed covers
				int nextCoveredCity = coveredCitiesByPreviousSeed + selectionSeeds[i][1];
				// Every seed after the first covers one more city than its listed amount, which
				// keeps the ranges from overlapping.
				if (i > 0)
				{
					//there is a 1 missing between one seed and the next
					nextCoveredCity += 1;
				}

				// The range is inclusive at its upper end.
				if (cityIndex <= nextCoveredCity)
				{
					//the seed is found
					result = selectionSeeds[i][0];
					if (i > 0)
						//the city index is found relative to the seed, so that the next seed can be found
						cityIndex = cityIndex - (coveredCitiesByPreviousSeed + 1);

					break;
				}
				else
				{
					coveredCitiesByPreviousSeed = nextCoveredCity;
				}
			}

			// Returns 0 if no range matches, which can only happen when the covered total exceeds
			// the table's ranges.
			return result;
		}

		private Queue<SegmentedLevelConfig> GetSegmentedLevelConfigsForObjective(ObjectiveType objectiveType, int cityIndex, int amountOfLevels, int seed)
		{
			// Adds the city index before mixing so that cities sharing a selection seed still draw
			// differently.
			seed += cityIndex;
			seed = GeneratorHelper.Xorshift32(seed);

			SegmentedLevelsOfObjective levelsForObjective = segmentedLevelsOfObjective.Find(s => s.objectiveType == objectiveType);
			if (levelsForObjective != null)
			{
				Queue<SegmentedLevelConfig> result = new Queue<SegmentedLevelConfig>(
					GeneratorHelper.DrawWithoutDuplicates(amountOfLevels, levelsForObjective.segmentedLevelConfigs, seed));
				return result;
			}

			// Null means no config exists for this objective, and the caller leaves it out.
			return null; //No config for given objective type
		}

		/// <summary>
		/// Depends only on city and level index, so the same levels are replaced on every run and
		/// device.
		/// </summary>
		public static bool IsLevelReplacedBySegmentedLevel(int cityIndex, int levelIndex)
		{
			// 1 in 3 regular levels will be replaced before the city index 23, 
			// 1 in 2 regular levels will be replaced from the city index 23 on
			int modulo = cityIndex < 23 ? 3 : 2;

			int seed = REPLACEMENT_SEED + cityIndex;
			seed = GeneratorHelper.Xorshift32(seed);
			seed += levelIndex;
			seed = GeneratorHelper.Xorshift32(seed);
			// If the mixed seed can be negative, only a remainder of 0 counts as replaced, so
			// negative values still match at the same rate.
			if(seed % modulo == 0)
				return true;
			return false;
		}
	}
}
