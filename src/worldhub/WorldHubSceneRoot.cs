/*
 * Runs the world hub's start-up flows after the hub opens. HandleWorldHubStartParametersCommand
 * may turn a None parameter into GuideToNewCity, then passes control to a tutorial, a
 * guide-to-city or a missing-content command. GuideToCityCommand locks input, scrolls to the city,
 * can record its first monument and play a reveal, unlocks input, and can then highlight the city.
 * HandleMissingCurrentCityContentCommand loads the current city if its content is available;
 * otherwise it shows the CityContentMissingRoot modal and checks again once the modal closes.
 */
namespace fenlevio.worldhub
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using application;
    using DG.Tweening;
    using foundation;
    using UnityEngine;
    using city;
    using UnityEngine.UI;

    public class CityContentMissingRoot : AnimatedModalSceneRoot
    {
        public Camera uiCamera;
        public Button okButton;
        public Button closeButton;

        /// <summary>
        /// Both buttons share one handler, so OK and close both just dismiss the modal.
        /// </summary>
        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleOkOrCloseButtonClicked);
            okButton.AddClickListener(HandleOkOrCloseButtonClicked);
        }

        void HandleOkOrCloseButtonClicked()
        {
            Dismiss();
        }
    }

    public class GuideToCityCommand : BaseAsyncCommand
    {
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ContentService _contentService;
        [Inject] protected IWorldHubEngine _worldHubEngine;

        /// <summary>
        /// With the default flags a call only scrolls. The returned Coroutine lets callers wait for
        /// the whole sequence, including the highlight.
        /// </summary>
        public Coroutine ExecuteAsync(int destinationCity, bool isFirstTimeSeeingCity = false, bool highlightCity = false)
        {
            return StartCoroutine(Run(destinationCity, isFirstTimeSeeingCity, highlightCity));
        }

        IEnumerator Run(int destinationCity, bool isFirstTimeSeeingCity, bool highlightCity)
        {
            // A city id of zero or less means there is no destination. It exits before locking, so
            // no unlock is owed.
            if (destinationCity <= 0)
                yield break;

            // The token must be handed back to UnlockInput. The lock covers the scroll and reveal,
            // but not the highlight.
            var blockToken = _blockInputEngine.LockInput("GuideToCity");

            yield return _commandFactory.Get<SmartScrollToCityCommand>().ExecuteAsync(destinationCity);

            if (isFirstTimeSeeingCity)
            {
                var cityConfig = _contentService.GetCityConfig(destinationCity);
                // Only the first entry's path is recorded. An empty list logs a warning and the
                // flow continues.
                var monuments = cityConfig.GetBlockingConfigs(true);
                if (monuments.Count > 0)
                {
                    var monumentPath = monuments[0].path;
                    _commandFactory.Get<UpdateLastRevealedMonumentCommand>().Execute(monumentPath);
                }
                else
                {
                    fenlevio.SBDebug.LogWarning($"City config for city {destinationCity} has no monuments", null);
                }

                // Cities below 20 skip the delay and the reveal. For example, city 20 waits 0.5 s
                // of real time, unaffected by Time.timeScale, before AnimateReveal.
                if (destinationCity >= 20)
                {
                    yield return new WaitForSecondsRealtime(0.5f);
                    _worldHubEngine.AnimateReveal(destinationCity);
                }
            }

            // Input is unlocked before the highlight, so the player can act while it plays.
            _blockInputEngine.UnlockInput(blockToken);

            if (highlightCity)
            {
                yield return _commandFactory.Get<HighlightCityMiniatureCommand>().ExecuteAsync(destinationCity);
            }
        }
    }

    public class HandleMissingCurrentCityContentCommand : AsyncCommand
    {
        [Inject] protected ContentService _contentService;
        [Inject] protected ApplicationSignals _applicationSignals;

        protected override IEnumerator Run()
        {
            var currentCityId = _commandFactory.Get<GetCurrentCityIdCommand>().Execute();
            // If the content is already present, the city loads at once and no modal is shown.
            if (_contentService.HasCityAvailable(currentCityId))
            {
                _applicationSignals.loadCitySignal.Dispatch(null);
                yield break;
            }

            // Waits until the modal closes, then checks again. If the content is still missing,
            // the coroutine ends without loading anything.
            yield return _commandFactory.Get<ShowModalDialogCommand<CityContentMissingRoot>>().ExecuteAsync(null, null);
            if (_contentService.HasCityAvailable(currentCityId))
            {
                _applicationSignals.loadCitySignal.Dispatch(null);
                yield break;
            }
        }
    }

    public class HandleWorldHubStartParametersCommand : BaseAsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ContentService _contentService;

        public Coroutine ExecuteAsync(WorldHubStartParameter worldHubStartParameter)
        {
            return StartCoroutine(Run(worldHubStartParameter));
        }

        IEnumerator Run(WorldHubStartParameter worldHubStartParameter)
        {
            // Only None is replaced. An explicit type is never overridden by the new-city check.
            if (worldHubStartParameter.type == WorldHubStartParameter.Type.None)
            {
                var guideToCity =  _commandFactory.Get<IsGuideToNewCityRequiredCommand>().Execute();
                if (guideToCity == true)
                    worldHubStartParameter.type = WorldHubStartParameter.Type.GuideToNewCity;
            }
            
            // The unlocked count is used directly as a city id in the split-city and new-city
            // cases. For example, 5 unlocked cities guide to city 5.
            var lastUnlockedCity = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
            

            switch (worldHubStartParameter.type)
            {
                case WorldHubStartParameter.Type.ShouldShowWorldHubTutorial:
                    yield return _commandFactory.Get<TryShowingWorldHubTutorialCommand>().ExecuteAsync();
                    break;

                case WorldHubStartParameter.Type.ShouldShowSplitCityTutorial:
                    // Scrolls to and highlights the city without the first-view monument and
                    // reveal steps.
                    yield return _commandFactory.Get<GuideToCityCommand>().ExecuteAsync(lastUnlockedCity, false, true);
                    break;


                case WorldHubStartParameter.Type.DidAbortCityLoadBecauseContentMissing:
                    yield return _commandFactory.Get<HandleMissingCurrentCityContentCommand>().ExecuteAsync();
                    break;

                case WorldHubStartParameter.Type.GuideToNewCity:
                    // Marks the city as seen for the first time, so the monument path is recorded
                    // and a reveal plays for ids of 20 or more.
                    yield return _commandFactory.Get<GuideToCityCommand>().ExecuteAsync(lastUnlockedCity, true);
                    break;

                case WorldHubStartParameter.Type.GuideToCity:
                    // If cityToFocusOn is zero or less, GuideToCityCommand returns at once.
                    yield return _commandFactory.Get<GuideToCityCommand>().ExecuteAsync(worldHubStartParameter.cityToFocusOn);
                    break;

                case WorldHubStartParameter.Type.None:
                    break;

                // Unknown types are logged as errors and otherwise ignored.
                default:
                    fenlevio.SBDebug.LogError($"Unsupported parameter: {worldHubStartParameter.type.ToString()}", (string)null);
                    break;
            }
        }
    }
}
