/*
 * Computes a churn prediction for a city-one monument node, stores it in the user's inventory and
 * sends the inputs and result to tracking. Execute continues only when the node is in city 1 and
 * the churn config has a monument entry for it; it then builds a calculator from that entry, the
 * user data and the city config. If the calculator can run, a dictionary seeded with the node id
 * and building name is filled by Calculate. The result is written through a transaction and the
 * filled dictionary is tracked.
 */
using System;
using fenlevio.application;
using fenlevio.city;
using fenlevio.city.config;
using fenlevio.foundation;
using System.Collections.Generic;

namespace fenlevio.application
{
    public class CalculateAndSetMonumentChurnPredictionCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected ITrackingService _trackingService;
        [Inject]
        protected ContentService _contentService;

        public void Execute(NodePath nodePath, string buildingNameLocaKey)
        {
            ChurnConfig config = _configService.GetConfig<ChurnConfig>();

            // The city check runs first, so the monument lookup is skipped for any other city.
            if (nodePath.city == 1 && config.TryGetCityOneMonumentChurnConfig(nodePath, out CityOneMonumentChurnConfig cityOneMonumentChurnConfig))
            {
                CityConfig cityConfig = _contentService.GetCityConfig(nodePath.city);
                CityOneMonumentChurnPredictionCalculator predictionCalculator = new CityOneMonumentChurnPredictionCalculator(nodePath, cityOneMonumentChurnConfig, _userDataModel, cityConfig, _trackingService);
                if (predictionCalculator.CanCalculate())
                {
                    Dictionary<string, object> trackingParams = CreateTrackingDictionary(nodePath, buildingNameLocaKey);
                    // Calculate adds its feature values and the "cla" result to trackingParams, so
                    // tracking must come after this call.
                    int prediction = predictionCalculator.Calculate(ref trackingParams);
                    _userDataModel.ModifyInventory(new SetMonumentChurnPredictionTransaction(nodePath, prediction));
                    _trackingService.TrackMonumentChurnPrediction(trackingParams);
                }
            }
        }

        private Dictionary<string, object> CreateTrackingDictionary(NodePath nodePath, string buildingNameLocaKey)
        {
            // Keys are compared ordinally, so "loc" and "Loc" would be separate entries.
            Dictionary<string, object> trackingData = new Dictionary<string, object>(StringComparer.Ordinal);
            trackingData["loc"] = nodePath.ToFormattedId();
            trackingData["mname"] = buildingNameLocaKey;
            return trackingData;
        }
    }
}
