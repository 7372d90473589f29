/*
 * Turns a player's city-one progress into a 0 or 1 monument churn prediction and records every
 * input in a shared tracking dictionary. If the player already holds the monument's build price,
 * the result is 1 with no model run. Otherwise a logistic model runs: the config intercept plus
 * nine config-weighted features. These are factory-one completion, account age, total wins,
 * non-spender status, four win rates and the log of average shots left. Each feature method writes
 * its raw value under its own key before returning its summand.
 */
using UnityEngine;
using fenlevio.city;
using fenlevio.city.config;
using System.Collections.Generic;

namespace fenlevio.application
{
    public class CityOneMonumentChurnPredictionCalculator
    {
        private readonly NodePath _monumentNode;
        private readonly CityOneMonumentChurnConfig _cityOneMonumentChurnConfig;
        private readonly UserDataModel _userDataModel;
        private readonly CityConfig _cityConfig;
        private readonly ICityProgressReadonly _cityProgressReadonly;
        private readonly ICityRoundHistoryReadonly _cityOneRoundHistoryReadonly;
        private readonly ITrackingService _trackingService;
        /// <summary>
        /// Fixed to city one because the round history used here is the city-one history.
        /// </summary>
        private const int CITY_ONE = 1;
        /// <summary>
        /// Level 11 is both the first level counted in win and shot ranges and the level of the
        /// factory-one node checked below.
        /// </summary>
        private const int MIN_RELEVANT_LEVEL = 11;

        /// <summary>
        /// Set by Calculate to the caller's dictionary, so every feature method writes straight
        /// into it.
        /// </summary>
        private Dictionary<string, object> _trackingData;

        public CityOneMonumentChurnPredictionCalculator(NodePath monumentNode, CityOneMonumentChurnConfig monumentChurnConfig, UserDataModel userDataModel, CityConfig cityConfig, ITrackingService trackingService)
        {
            _monumentNode = monumentNode;
            _cityOneMonumentChurnConfig = monumentChurnConfig;
            _userDataModel = userDataModel;
            _cityConfig = cityConfig;
            _trackingService = trackingService;

            // Progress and round history are read once here, so later changes to user data are not
            // seen by this instance.
            _cityProgressReadonly = _userDataModel.GetProgress().GetCityProgress(monumentNode.city);
            _cityOneRoundHistoryReadonly = _userDataModel.GetProgress().GetCityOneRoundHistory();
        }

        /// <summary>
        /// Checks if we are able to calculate a prediction. Instead of throwing an exception if we can not compute the prediction all prediction values will be 0.
        /// </summary>
        public bool CanCalculate()
        {
            // Prediction needs round history recorded from level 11 of city one or earlier;
            // otherwise the level ranges below would be incomplete.
            return _cityOneRoundHistoryReadonly.StartedRecordingAtOrBefore(CITY_ONE, MIN_RELEVANT_LEVEL);
        }

        /// <summary>
        /// Updates the received tracking data with the calculated prediction value.
        /// </summary>
        /// <param name="trackingData">The dictionary to which all external parameters for the prediction model was added and to which the prediction will be added.</param>
        public int Calculate(ref Dictionary<string, object> trackingData)
        {
            _trackingData = trackingData;
            // The default is 1; it becomes 0 only when resources are missing and the model's
            // probability is below 0.5.
            int churnPrediction = 1;
            MonumentNodeConfig monumentNodeConfig = _cityConfig.GetMonumentNodeConfig(_monumentNode);
            ResourceCollection missingResources = monumentNodeConfig.GetBuildPrice();
            // When the player already has the full build price, no feature methods run, so the
            // dictionary gets only "cla" added.
            bool playerHasBuildingResources = _cityProgressReadonly.GetResources().ContainsResourceCollection(missingResources);

            if (!playerHasBuildingResources)
            {
                float predictionProbability = CalculatePredictionProbability();
                // Example: a summed exponent of 0 gives exactly 0.5, which keeps 1; a sum of -1
                // gives about 0.27, which sets 0.
                if (predictionProbability < 0.5f) churnPrediction = 0;
            }

            _trackingData["cla"] = churnPrediction;
            return churnPrediction;
        }

        /// <summary>
        /// Logistic function: p = 1 / (1 + e^-z), where z is the intercept plus all summands, so p
        /// is always between 0 and 1.
        /// </summary>
        private float CalculatePredictionProbability()
        {
            float exponentIntercept = _cityOneMonumentChurnConfig.intercept;
            exponentIntercept += CalculateFactoryOneSummand();
            exponentIntercept += CalculateAgeSummand();
            exponentIntercept += CalculateTotalWonSummand();
            exponentIntercept += CalculateSpenderSummand();
            exponentIntercept += CalculateWinRateTier1Group3Summand();
            exponentIntercept += CalculateWinRateTier1Group4Summand();
            exponentIntercept += CalculateWinRateTier2Summand();
            exponentIntercept += CalculateWinRateTier3Summand();
            exponentIntercept += CalculateLogMovesLeftSummand();

            float numerator = Mathf.Exp(-exponentIntercept);
            float predictionProbability = 1/(1 + numerator);

            return predictionProbability;
        }

        private float CalculateFactoryOneSummand()
        {
            // Any stored progress for node (1, 1, 11) counts as finished; only null counts as not
            // finished.
            float isFactoryOneFinished = _cityProgressReadonly.GetBuildingProgress(new NodePath(CITY_ONE, 1, MIN_RELEVANT_LEVEL)) != null ? 1 : 0;
            _trackingData["factory1"] = (int) isFactoryOneFinished;
            return _cityOneMonumentChurnConfig.factory1Constants.Calculate(isFactoryOneFinished);
        }

        private float CalculateAgeSummand()
        {
            float age = (float) _trackingService.GetPlayerAge().TotalDays;
            // Fractional days are dropped, so 3.9 days is tracked and modelled as 3.
            int ageFlooredDays = Mathf.FloorToInt(age);
            _trackingData["churn_age"] = ageFlooredDays;
            return _cityOneMonumentChurnConfig.ageConstants.Calculate(ageFlooredDays);
        }

        private float CalculateTotalWonSummand()
        {
            // Wins are counted from level 11 up to the monument's own level.
            int totalWins =  _cityOneRoundHistoryReadonly.GetTotalWins(MIN_RELEVANT_LEVEL, _monumentNode.level);
            _trackingData["total_w"] = totalWins;
            return _cityOneMonumentChurnConfig.totalWonConstants.Calculate(totalWins);
        }

        private float CalculateSpenderSummand()
        {
            float totalSpent = _userDataModel.GetProgress().GetSharedInventory().GetDeviceBasedPlayerSpending().GetCrossDeviceValue();
            // Any positive cross-device spend marks a spender (0); zero or less marks a
            // non-spender (1).
            int isNonSpender = totalSpent > 0 ? 0 : 1;
            _trackingData["non_sp"] = isNonSpender;
            return _cityOneMonumentChurnConfig.nonspenderConstants.Calculate(isNonSpender);
        }

        private float CalculateWinRateTier1Group3Summand()
        {
            // Levels 31 to 40 and tier 1 are fixed here, regardless of which monument is being
            // predicted.
            float winRate = _cityOneRoundHistoryReadonly.GetWinRate(31, 40, 1);
            // Tracking stores whole percent, for example 0.456 becomes 46, while the model gets
            // the unrounded rate.
            _trackingData["win_r_gr3t1"] = Mathf.RoundToInt(winRate * 100);
            return _cityOneMonumentChurnConfig.winRateGroup3T1Constants.Calculate(winRate);
        }

        private float CalculateWinRateTier1Group4Summand()
        {
            float winRate = _cityOneRoundHistoryReadonly.GetWinRate(41, 50, 1);
            _trackingData["win_r_gr4t1"] = Mathf.RoundToInt(winRate * 100);
            return _cityOneMonumentChurnConfig.winRateGroup4T1Constants.Calculate(winRate);
        }

        private float CalculateWinRateTier2Summand()
        {
            // Tiers 2 and 3 use the same level range as total wins, from level 11 up to the
            // monument's level.
            float winRate = _cityOneRoundHistoryReadonly.GetWinRate(MIN_RELEVANT_LEVEL, _monumentNode.level, 2);
            _trackingData["win_r_t2"] = Mathf.RoundToInt(winRate * 100);
            return _cityOneMonumentChurnConfig.winRateT2Constants.Calculate(winRate);
        }

        private float CalculateWinRateTier3Summand()
        {
            float winRate = _cityOneRoundHistoryReadonly.GetWinRate(MIN_RELEVANT_LEVEL, _monumentNode.level, 3);
            _trackingData["win_r_t3"] = Mathf.RoundToInt(winRate * 100);
            return _cityOneMonumentChurnConfig.winRateT3Constants.Calculate(winRate);
        }

        private float CalculateLogMovesLeftSummand()
        {
            float movesLeft = _cityOneRoundHistoryReadonly.GetAverageShotsLeft(MIN_RELEVANT_LEVEL, _monumentNode.level, 1);
            _trackingData["shot_left_t1"] = Mathf.RoundToInt(movesLeft * 100);
            // The tracked value is the average times 100, rounded, but the model uses the natural
            // log of the raw average, so an average of 1 gives a log input of 0.
            return _cityOneMonumentChurnConfig.logShotsLeftT1Constants.Calculate(Mathf.Log(movesLeft));
        }
    }
}
