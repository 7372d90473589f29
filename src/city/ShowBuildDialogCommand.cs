/*
 * Runs a build dialog of any BaseBuildDialogRoot type for a node and acts on the result the user
 * chose. Resource bar labels are frozen before the dialog and unfrozen only after the follow-up
 * has run. The two show-me results open a recommended level for missing resources or missing
 * builders. Any other result plays the built animation, followed by the customization claim dialog
 * after an actual build. Building achievements and city tutorials are checked at the end, after
 * the labels are unfrozen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.city {
    public class ShowBuildDialogCommand<TDialogRoot> : BaseAsyncCommand where TDialogRoot : BaseBuildDialogRoot {
        [Inject] protected CityModel _cityModel;

        public Coroutine ExecuteAsync(NodePath nodePath, string missionId = null) {
            return StartCoroutine(Run(nodePath, missionId));
        }

        private IEnumerator Run(NodePath nodePath, string missionId = null) {
            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();
            var showDialogCommand = _commandFactory.Get<ShowModalDialogCommand<TDialogRoot, BaseBuildDialogRoot.BuildResult>>();

            yield return showDialogCommand.ExecuteAsync((TDialogRoot dialogRoot) => {
                dialogRoot.Configure(nodePath);
            });

            var buildResult = showDialogCommand.UserAction;
            // Factory taps are tracked as a funnel step: either show-me result counts as show_me,
            // and every other result counts as close.
            if (_cityModel.GetBuildingType(nodePath) == BuildingType.Factory) {
                if (buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.ShowMeMissingBuilder ||
                    buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.ShowMeMissingResources) {
                    _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.factory_tap_show_me);
                } else {
                    _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.factory_tap_close);
                }
            }

            // Built for every result, though only the two show-me branches use it. It carries the
            // building type name, the tracking identifier and the optional mission id.
            ShowMeButtonFlowTrackingData showMeButtonFlowTrackingData = new ShowMeButtonFlowTrackingData(
                _cityModel.GetBuildingType(nodePath).ToString(),
                _cityModel.GetBuildingTrackingIdentifier(nodePath),
                missionId);
            if (buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.ShowMeMissingResources) {
                yield return _commandFactory.Get<OpenRecommendedLevelForMissingResourcesCommand>().ExecuteAsync(buildResult.missingResourceTypes, showMeButtonFlowTrackingData);
            } else if (buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.ShowMeMissingBuilder) {
                yield return _commandFactory.Get<OpenRecommendedLevelForMissingBuildersCommand>().ExecuteAsync(buildResult.missingBuildersConfig, showMeButtonFlowTrackingData);
            } else {
                // Receives every result other than the two show-me types, not just WasBuilt. Only
                // WasBuilt goes on to the customization claim dialog.
                yield return _commandFactory.Get<ShowBuildingBuiltAnimationCommand>().ExecuteAsync(buildResult, nodePath);
                if (buildResult.buildResultType == BaseBuildDialogRoot.BuildResult.BuildResultType.WasBuilt) {
                    yield return _commandFactory.Get<TryShowingCharacterCustomizationClaimDialogCommand>().ExecuteAsync();
                }
            }
            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();

            _commandFactory.Get<UnlockCityBuildingsAchievementsCommand>().Execute();
            yield return _commandFactory.Get<TryShowingCityTutorialsCommand>().ExecuteAsync();
        }
    }
}
