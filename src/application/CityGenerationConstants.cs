using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// Fixed choices for the first generated cities (index 20 on: slot 0 is city 20) and the
	/// seed each generated city draws from. Empty tables leave every city to seeded generation.
	/// </summary>
	public static class CityGenerationConstants
	{
		private const int SEED_BASE = 0x2545F491;

		public static readonly GeneratorSourceData.Theme[] predeterminedThemes = new GeneratorSourceData.Theme[0];
		public static readonly string[] predeterminedCompanions = new string[0];
		public static readonly string[] predeterminedCityLocaKeys = new string[0];
		public static readonly List<string>[] predeterminedMonuments = new List<string>[0];
		public static readonly string[] predeterminedRestaurants = new string[0];
		public static readonly List<string>[] predeterminedGameplayBackgrounds = new List<string>[0];

		/// <summary>
		/// The same city always gets the same seed, so its generated content is the same on every
		/// device and in every session.
		/// </summary>
		public static int SeedForCityIndex(int cityIndex)
		{
			return GeneratorHelper.Xorshift32(SEED_BASE ^ cityIndex);
		}
	}
}
