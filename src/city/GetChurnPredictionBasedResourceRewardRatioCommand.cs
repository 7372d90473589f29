/*
 * Works out a reward multiplier for a city node from a churn prediction. It returns 1 unless both
 * churn feature flags are on and the node lies on city 1, branch 1 at level 40 or below while the
 * level-40 monument has beaten tiers but is not built. In that case it takes the churner or
 * non-churner ratio from the churn config, depending on the predicted class.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class GetChurnPredictionBasedResourceRewardRatioCommand : BaseCommand
	{
		[Inject] 
		protected CityModel _cityModel;
		
		[Inject] 
		protected UserDataModel _userDataModel;

		[Inject] 
		protected ConfigService _configService;

		[Inject] 
		protected FeatureFlags _featureFlags;


		public float Execute(NodePath nodePath)
		{
			var nodeRoundRewardMultiplier = 1f;
			if (!_featureFlags.calculateLevel40MonumentChurn || !_featureFlags.preventLevel40MonumentChurn)
			{
				return nodeRoundRewardMultiplier;
			}
			
			var level40Monument = new NodePath(1, 1, 40);

			// For example, node (1, 1, 12) qualifies, while (1, 2, 12) and (1, 1, 41) do not.
			var isTargetNode = nodePath.city == level40Monument.city 
			                   && nodePath.branch == level40Monument.branch 
				               && nodePath.level <= level40Monument.level;
			var isMonumentNotBuilt = !_cityModel.IsBuildingBuilt(level40Monument);
			var isMonumentTierBeaten = _cityModel.GetTiersBeaten(level40Monument) > 0;
			
			if (isTargetNode && isMonumentNotBuilt && isMonumentTierBeaten)
			{
				var churnPredictionModel = _userDataModel.GetInventory().GetChurnPredictionModel();
				var ratios = _configService.GetConfig<ChurnConfig>().level40MonumentConfig.churnPreventionResourceRatios;

				var monumentChurnPrediction = churnPredictionModel.GetLevel40MonumentChurnPrediction();
				// Class 0 picks the churner ratio (2.0 by field default) and class 1 the
				// non-churner ratio (1.0). Any other value logs a warning and keeps the multiplier
				// at 1.
				switch (monumentChurnPrediction)
				{
					case 0:
						nodeRoundRewardMultiplier = ratios.churner;
						break;
					case 1:
						nodeRoundRewardMultiplier = ratios.nonChurner;
						break;
					default:
						SBDebug.LogWarning("Unexpected Churn class, should be 0 or 1");
						break;
				}
			}
			return nodeRoundRewardMultiplier;
		}
	}
}
