/*
 * Gives concrete types to the generic feature flag config: one maps flags to booleans and the
 * other maps them to integer rollout values.
 */
namespace fenlevio.application
{
	using System;

	[Serializable]
	public class FeatureFlagsConfig : FeatureFlagsConfig<bool>, IConfig
	{
	}

	[Serializable]
	public class FeatureFlagsRolloutConfig : FeatureFlagsConfig<int>, IConfig
	{
	}
}
