/*
 * An on-demand city startup tutorial that introduces the central play button and lists
 * CENTRAL_PLAY_BUTTON as the feature it unlocks. It triggers when the centralPlayButton flag is on
 * and the current action is PlayNextLevel. Run tracks the tutorial, shows the speech bubble, marks
 * the tutorial complete and then executes the button's action. When the map UI is in use, Run does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CentralPlayButtonTutorialCommand : BaseOnDemandTutorialCommand<CityStartupOnDemandTutorialData>
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected MapUIModel _mapUIModel;

        /// <summary>
        /// A new list is built on every access.
        /// </summary>
        public override List<string> FeatureUnlocks => new List<string>()
        {
            UnlockableFeatures.CENTRAL_PLAY_BUTTON
        };

        public override bool EvaluateTriggerConditionsAndPreconfigure(CityStartupOnDemandTutorialData data)
        {
            // The action is calculated before the flag is checked, so the calculation also runs
            // when the flag is off.
            CentralPlayButtonAction latestAction = _commandFactory.Get<CalculateCurrentCentralPlayButtonActionCommand>()
                .Execute();
            return _featureFlags.centralPlayButton && latestAction.actionType == CentralPlayButtonActionType.PlayNextLevel;
        }

        protected override IEnumerator Run()
        {
            if (_mapUIModel.IsUsingMapUI == false)
            {
                // track
                _commandFactory.Get<TrackCentralPlayButtonUnlockTutorialCommand>()
                    .Execute(TrackCentralPlayButtonUnlockTutorialCommand.TutorialType.UnlockButton);

                // speech bubble
                CityUIRoot cityUIRoot = SceneRoot.GetInstance<CityUIRoot>();
                yield return cityUIRoot.PlayCentralPlayButtonTutorial(LocaKeys.TUTORIAL_speech_play_button_play);

                // Completion is recorded after the speech bubble finishes and before the level
                // flow starts, so it does not depend on what the player does in that flow.
                _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.CENTRAL_PLAY_BUTTON);

                // action
                yield return _commandFactory.Get<CentralPlayButtonActionCommand>().ExecuteAsync();
            }
        }
    }
}
