using System;
using strange.extensions.command.impl;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;
using Application = UnityEngine.Application;

namespace fenlevio.city
{
    /// <summary>
    /// Creates a list of missions to show to the player at md_overviewCityPage
    /// </summary>
    public class UpdateMissionsCommand : BaseCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected MissionsModel _missionsModel;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected CityModel _cityModel;

        /// <summary>
        /// Does nothing until recommended missions are unlocked, leaving the model as it was.
        /// </summary>
        public void Execute()
        {
            var unlockedFeatures = _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.RECOMMENDED_MISSIONS);

            if (unlockedFeatures)
            {
                try
                {
                    SBDebug.AddBreadcrumb("Update missions");
                    // The progression state is computed first because mission creation depends on
                    // it.
                    var playerProgressionState = _commandFactory.Get<GetCurrentCityProgressionStateCommand>().Execute();

                    var missions = _commandFactory.Get<CreateRecommendedMissionsCommand>()
                        .Execute(playerProgressionState, false);
                    // The model is only updated after both the state and missions were built, so a
                    // failure in creation leaves it untouched.
                    _missionsModel.playerProgressionState = playerProgressionState;
                    _missionsModel.recommendedMissions = missions;
                    _missionsModel.cityBadgeCollection = _commandFactory.Get<GetCityBadgeCollectionCommand>().Execute(
                        _cityModel.GetCityIndex(), _cityModel.GetCityConfig(),
                        _cityModel.GetNodeCounts());
                }
                catch (Exception exception)
                {
                    SBDebug.LogError(exception, "Failed to create missions");
                    // Any failure clears all three fields to empty defaults rather than leaving
                    // partly updated data.
                    _missionsModel.Reset();
                }
            }
        }
    }
}
