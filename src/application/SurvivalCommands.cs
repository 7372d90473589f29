/*
 * Three commands drive the survival event overview. The show command marks the event as started.
 * It then lets the fallback command possibly move progress back to the current stage's minimum
 * level, and opens the overview dialog with the results. The transition command swaps the open
 * dialog's background for the current stage while the soft loading screen covers the view. The
 * async commands run as coroutines, so callers can yield on them.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ShowSurvivalOverviewCommand : BaseAsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ContentService _contentService;

        [Inject] protected IBlockInputEngine _blockInputEngine;

        public Coroutine ExecuteAsync(SurvivalTimedEvent timedEvent, bool didJustWin = false)
        {
            return StartCoroutine(Run(timedEvent, didJustWin));
        }

        protected IEnumerator Run(SurvivalTimedEvent timedEvent, bool didJustWin)
        {
            // Read before the transaction on the next line marks the event as started, so this is
            // true only on the first showing.
            bool isFirstTimeShown = !timedEvent.progress.IsMarkedAsStarted();
            _userDataModel.ModifyProgress(new MarkTimedEventAsStartedTransaction(timedEvent));

            // Runs before the dialog opens because it can change progress, and the dialog needs
            // its from/to values.
            SurvivalTimedEventFallback fallback = _commandFactory
                .Get<SurvivalTimedEventFallbackCommand>()
                .Execute(timedEvent);

            // The configure callback receives the captured first-time flag, the fallback result
            // and the win flag.
            yield return _commandFactory
                .Get<ShowModalDialogCommand<TimedEventSurvivalOverviewUIRoot>>()
                .ExecuteAsync(dialog =>
                {
                    dialog.Configure(timedEvent, isFirstTimeShown, fallback, didJustWin);
                });
        }
    }

    public class SurvivalTimedEventFallbackCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ITimedEventsService _timedEventsService;

        public SurvivalTimedEventFallback Execute(SurvivalTimedEvent timedEvent)
        {
            ITimedEventSurvivalProgressReadonly survivalProgress = timedEvent.progress.GetSurvivalProgress();

            // With no fallback needed, the default value is returned, with hasFallback false and
            // from/to left at zero.
            if (!survivalProgress.ShouldFallback())
            {
                return default(SurvivalTimedEventFallback);
            }

            int previousNumberOfLevelsBeaten = survivalProgress.GetNumberOfLevelsBeaten();
            SurvivalStageConfig stageConfig = timedEvent.GetCurrentStageConfig();

            // The beaten count is read first, so the result can report both ends. For example, 7
            // beaten with a stage minLevel of 5 gives from 7, to 5.
            _commandFactory.Get<MarkTimedEventLevelBeatenCommand>().Execute(timedEvent, stageConfig.minLevel);

            return new SurvivalTimedEventFallback { hasFallback = true, @from = previousNumberOfLevelsBeaten, to = stageConfig.minLevel };
        }
    }

    public class TransitionSurvivalStagesCommand : BaseAsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ISoftLoadingScreenEngine _softLoadingScreenEngine;
        [Inject] protected ContentService _contentService;

        public Coroutine ExecuteAsync(SurvivalTimedEvent timedEvent, TimedEventSurvivalOverviewUIRoot uiRoot)
        {
            return StartCoroutine(Run(timedEvent, uiRoot));
        }

        protected IEnumerator Run(SurvivalTimedEvent timedEvent, TimedEventSurvivalOverviewUIRoot uiRoot)
        {
            // Waits until the loading screen fully covers the view, so the background swap below
            // is never seen.
            yield return _softLoadingScreenEngine.FadeIn().WaitForCompletion();

            TimedEventConstants.SurvivalStage currentStage = timedEvent.GetCurrentStageEnum();
            // The background scene is chosen by the event's content id together with the current
            // stage.
            IAssetLoadOperation<TimedEventSurvivalOverviewBackgroundRoot> loadBackgroundOperation = _contentService.GetTimedEventContentLoader().LoadSurvivalOverviewBackgroundScene(timedEvent.config.contentId, currentStage);
            yield return loadBackgroundOperation.Await();
            TimedEventSurvivalOverviewBackgroundRoot backgroundRoot = loadBackgroundOperation.GetResult();

            uiRoot.SwapBackground(backgroundRoot);

            // Fades out only after the new background is in place.
            yield return _softLoadingScreenEngine.FadeOut().WaitForCompletion();
        }
    }
}
