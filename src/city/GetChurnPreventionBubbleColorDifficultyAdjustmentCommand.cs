/*
 * Returns the bubble color difficulty adjustment for a level, which is 0 unless churn prevention
 * applies. It applies only when both churn feature flags are on, the level lies on the monument's
 * branch at or before the monument, the monument is not yet built, at least one monument tier has
 * been beaten, and the stored prediction is 0. In that case the adjustment comes from the churn
 * config.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetChurnPreventionBubbleColorDifficultyAdjustmentCommand : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel;
        [Inject]
        protected fenlevio.application.UserDataModel _userDataModel;
        [Inject]
        protected fenlevio.application.ConfigService _configService;
        [Inject]
        protected FeatureFlags _featureFlags;

        public float Execute(NodePath nodePath)
        {
            float bubbleColorDifficultyAdjustment = 0f;

            // Both the calculation flag and the prevention flag must be on, because without
            // calculation the stored prediction may never have been set.
            if (_featureFlags.calculateLevel40MonumentChurn && _featureFlags.preventLevel40MonumentChurn)
            {
                NodePath level40MonumentNodePath = new NodePath(1, 1, 40);
                // With the monument at (1, 1, 40), node (1, 1, 25) and the monument itself match,
                // while (1, 1, 41) and (1, 2, 10) do not.
                bool isMonumentLevel = nodePath.city == level40MonumentNodePath.city && nodePath.branch == level40MonumentNodePath.branch
                    && nodePath.level <= level40MonumentNodePath.level;
                bool isMonumentNotBuilt = !_cityModel.IsBuildingBuilt(level40MonumentNodePath);
                bool hasMonumentTiersBeenBeaten = _cityModel.GetTiersBeaten(level40MonumentNodePath) > 0;

                if (isMonumentLevel && isMonumentNotBuilt && hasMonumentTiersBeenBeaten)
                {
                    var churnPrediction = _userDataModel.GetInventory().GetChurnPredictionModel();
                    // Class 0 comes from a probability below 0.5 in the prediction command and
                    // means the player is predicted to churn.
                    bool predictedToChurn = churnPrediction.GetLevel40MonumentChurnPrediction() == 0;

                    if (predictedToChurn)
                    {
                        bubbleColorDifficultyAdjustment = _configService.GetConfig<fenlevio.application.ChurnConfig>().level40MonumentConfig.bubbleColorDifficultyAdjustment;
                    }
                }
            }
            return bubbleColorDifficultyAdjustment;
        }
    }
}
