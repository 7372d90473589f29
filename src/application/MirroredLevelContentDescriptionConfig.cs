using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Picks which mirrored level variants each city uses, from a fixed seed so every player gets
	/// the same choice.
	/// </summary>
	public class MirroredLevelContentDescriptionConfig : ScriptableObject
	{
		/// <summary>
		/// The master seed, shared across all maps
		/// </summary>
		private const int MASTER_SEED = 939383;
		/// <summary>
		/// Cities from this index on reuse the picks of earlier ones: city 55 gets the same levels
		/// as city 0, city 56 as city 1.
		/// </summary>
		private const int FIRST_CITY_INDEX_WITH_REPETITION = 55;
		public List<MirroredLevelConfig> mirroredLevels = new List<MirroredLevelConfig>();

		/// <summary>
		/// Draws the mirrored level configs for the city without duplicates.
		/// </summary>
		/// <param name="cityIndex"></param>
		/// <param name="amountOfLevels"></param>
		/// <param name="seed">should be the same in all maps</param>
		public Queue<MirroredLevelConfig> GetMirroredLevelConfigsForCity(int cityIndex, int amountOfLevels, int seed = MASTER_SEED)
		{
			// Must come before the seed is mixed, otherwise repeated cities would get new draws.
			cityIndex %= FIRST_CITY_INDEX_WITH_REPETITION;
			// Mixes before and after adding the city index so neighbouring cities get unrelated
			// seeds rather than seeds one apart.
			seed = GeneratorHelper.Xorshift32(seed);
			seed += cityIndex;
			seed = GeneratorHelper.Xorshift32(seed);
			Queue<MirroredLevelConfig> mirroredLevelsPerCity = new Queue<MirroredLevelConfig>(GeneratorHelper.DrawWithoutDuplicates(amountOfLevels, mirroredLevels, seed));
			return mirroredLevelsPerCity;
		}
	}
}
