/*
 * Holds per-feature constants for one churn point and inherits the shared churn point settings
 * from BaseChurnPointConfig. It keeps one FeatureConstantsConfig for each of nine inputs, such as
 * age, total won, nonspender and several win rates. Each field starts as a new instance, so none
 * is null after construction.
 */
namespace fenlevio.application
{
	using System;

	[Serializable]
	public class CityOneMonumentChurnConfig : BaseChurnPointConfig
	{
		public FeatureConstantsConfig factory1Constants = new FeatureConstantsConfig();
		public FeatureConstantsConfig ageConstants = new FeatureConstantsConfig();
		public FeatureConstantsConfig totalWonConstants = new FeatureConstantsConfig();
		public FeatureConstantsConfig nonspenderConstants = new FeatureConstantsConfig();
		public FeatureConstantsConfig winRateGroup3T1Constants = new FeatureConstantsConfig();
		public FeatureConstantsConfig winRateGroup4T1Constants = new FeatureConstantsConfig();
		public FeatureConstantsConfig logShotsLeftT1Constants = new FeatureConstantsConfig();
		public FeatureConstantsConfig winRateT2Constants = new FeatureConstantsConfig();
		public FeatureConstantsConfig winRateT3Constants = new FeatureConstantsConfig();
	}
}
