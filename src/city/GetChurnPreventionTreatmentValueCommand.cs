/*
 * Decides how strongly to apply a churn prevention treatment for the next monument. The configured
 * value is returned only when all conditions hold: the monument is on the player's current city
 * and branch at or beyond the current level, it is not built, its tiers were beaten at least once,
 * and the stored prediction for it is 0. Otherwise the result is 0.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetChurnPreventionTreatmentValueCommand : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel;
        [Inject]
        protected UserDataModel _userDataModel;

        public float Execute(NodePath nodePath, NodePath monumentNodePath, BaseChurnPointConfig config)
        {
            float treatmentValue = 0;

            // Example: playing (1, 2, 15) with the monument at (1, 2, 20) passes; a monument on
            // branch 3 or at level 14 fails.
            bool isMonumentNodePathSameAsCityNodePath = nodePath.city == monumentNodePath.city && nodePath.branch == monumentNodePath.branch && nodePath.level <= monumentNodePath.level;
            bool isBuildingNotBuilt = !_cityModel.IsBuildingBuilt(monumentNodePath);
            bool tiersHaveBeatenAtLeastOnce = _cityModel.GetTiersBeaten(monumentNodePath) > 0;
            if (isMonumentNodePathSameAsCityNodePath && isBuildingNotBuilt && tiersHaveBeatenAtLeastOnce)
            {
                IChurnPredictionModelReadonly churnPredictionModelReadonly = _userDataModel.GetInventory().GetChurnPredictionModel();
                // The prediction read here is the one stored by
                // CalculateAndSetMonumentChurnPredictionCommand, so only players predicted as 0
                // get the treatment.
                bool satisfiesPlayerPrediction = churnPredictionModelReadonly.GetMonumentChurnPrediction(monumentNodePath) == 0;
                if (satisfiesPlayerPrediction)
                {
                    treatmentValue = config.treatmentConfig.value;
                }
            }

            return treatmentValue;
        }

    }
}
