/*
 * An on-demand city startup tutorial that teaches the build form of the central play button. It
 * triggers only when the centralPlayButton flag is on, the CENTRAL_PLAY_BUTTON feature is unlocked
 * and the current action is BuildNextBuilding. Run tracks the tutorial, shows the button's speech
 * bubble, and then runs the same action as a tap, which leads into the build flow. When the map UI
 * is in use, Run does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CentralPlayButtonBuildMonumentTutorialCommand : BaseOnDemandTutorialCommand<CityStartupOnDemandTutorialData>
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected MapUIModel _mapUIModel;

        public override bool EvaluateTriggerConditionsAndPreconfigure(CityStartupOnDemandTutorialData data)
        {
            bool triggerCondition = false;

            // All three nested checks must pass; otherwise the trigger condition stays false.
            if (_featureFlags.centralPlayButton)
            {
                if (_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CENTRAL_PLAY_BUTTON))
                {
                    CentralPlayButtonAction action = _commandFactory.Get<CalculateCurrentCentralPlayButtonActionCommand>()
                        .Execute();

                    if (action.actionType == CentralPlayButtonActionType.BuildNextBuilding)
                    {
                        // central play button (unlocked) turns into build button
                        // show a tutorial about the build button
                        triggerCondition = true;
                    }
                }
            }

            return triggerCondition;
        }

        protected override IEnumerator Run()
        {
            // With the map UI active, no tracking, speech bubble or action happens.
            if (_mapUIModel.IsUsingMapUI == false)
            {
                // track
                _commandFactory.Get<TrackCentralPlayButtonUnlockTutorialCommand>()
                    .Execute(TrackCentralPlayButtonUnlockTutorialCommand.TutorialType.BuildMonument);

                // speech bubble
                CityUIRoot cityUIRoot = SceneRoot.GetInstance<CityUIRoot>();
                // The action runs only after the speech bubble coroutine has finished. Unlike the
                // unlock tutorial, this Run does not call CompleteTutorialCommand.
                yield return cityUIRoot.PlayCentralPlayButtonTutorial(LocaKeys.TUTORIAL_speech_play_button_build);

                // action
                yield return _commandFactory.Get<CentralPlayButtonActionCommand>().ExecuteAsync();
            }
        }
    }
}
