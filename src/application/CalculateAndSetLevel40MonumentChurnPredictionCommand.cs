/*
 * Predicts whether a player will churn at a fixed monument node, stores the result in the
 * inventory and reports it to tracking. Execute reads the churn config, takes three values from
 * city 1 progress and the player's age, scales each one and feeds them into a logistic function. A
 * probability of 0.5 or more becomes class 1, anything lower becomes class 0. The class is written
 * through SetLevel40MonumentChurnPredictionTransaction, which
 * GetChurnPreventionBubbleColorDifficultyAdjustmentCommand later reads, treating 0 as predicted to
 * churn.
 */
using UnityEngine;
using Alsanor.Tracking;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class CalculateAndSetLevel40MonumentChurnPredictionCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected ITrackingService _trackingService;

        private Level40MonumentConfig _level40MonumentChurnConfig;

        public void Execute()
        {
            // The helper methods read this field, so it must be assigned before
            // CalculatePredictionProbability runs, or they dereference null.
            _level40MonumentChurnConfig = _configService.GetConfig<ChurnConfig>().level40MonumentConfig;
            ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(1);
            int predictionClass = 1;
            float probability = CalculatePredictionProbability(cityProgress);

            // A probability of exactly 0.5 stays class 1; only values strictly below 0.5 become
            // class 0.
            if (probability < 0.5f)
            {
                predictionClass = 0;
            }
            _userDataModel.ModifyInventory(new SetLevel40MonumentChurnPredictionTransaction(predictionClass));
            Track(predictionClass);
        }

        float CalculatePredictionProbability(ICityProgressReadonly cityProgress)
        {
            float playerAge = (float)_trackingService.GetPlayerAge().TotalDays;
            // This is 1 whenever any progress record exists for that node and 0 when none does,
            // whether or not the building is finished.
            float factoryProgress = cityProgress.GetBuildingProgress(new fenlevio.city.NodePath(1, 1, 11)) != null ? 1f : 0f;
            float commonResourceCount = (float)cityProgress.GetResources().GetAmountOfType(Resource.Type.Common);

            return CalculateLogistic(CalculateX1(factoryProgress), CalculateX2(commonResourceCount), CalculateX3(playerAge));
        }

        float CalculateX1(float factoryProgress)
        {
            // Each feature is scaled as (value - M) / D. With the default M2 = 3267.0593 and D2 =
            // 8887, holding 3267.0593 common resources gives x2 = 0.
            return (factoryProgress - _level40MonumentChurnConfig.M1) / _level40MonumentChurnConfig.D1;
        }

        float CalculateX2(float commonResourceCount)
        {
            return (commonResourceCount - _level40MonumentChurnConfig.M2) / _level40MonumentChurnConfig.D2;
        }

        float CalculateX3(float playerAge)
        {
            return (playerAge - _level40MonumentChurnConfig.M3) / _level40MonumentChurnConfig.D3;
        }

        float CalculateLogistic(float x1, float x2, float x3)
        {
            float b0 = _level40MonumentChurnConfig.B0;
            float b1x1 = _level40MonumentChurnConfig.B1 * x1;
            float b2x2 = _level40MonumentChurnConfig.B2 * x2;
            float b3x3 = _level40MonumentChurnConfig.B3 * x3;

            // The result is a standard logistic. For example, a sum of 0 gives exp = 1 and a
            // probability of 1 / 2 = 0.5, which is class 1.
            float sum = b0 + b1x1 + b2x2 + b3x3;
            float exp = Mathf.Exp(-sum);

            return 1f / (1f + exp);
        }

        void Track(int predictionClass)
        {
            var data = new System.Collections.Generic.Dictionary<string, object>();
            // These short keys and the fixed node and name identify the monument in the tracking
            // event.
            data["cla"] = predictionClass;
            data["loc"] = new fenlevio.city.NodePath(1, 1, 40).ToFormattedId();
            data["mname"] = "CITY01_transamerica_tower";
            _trackingService.TrackMonumentChurnPrediction(data);
        }
    }
}
