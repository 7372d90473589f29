/*
 * Runs the rate-me flow. It records that the prompt was shown, then shows the Android yes/no modal
 * and branches on the answer to the store page, the feedback modal or a cancel. Each step is
 * reported to the rating funnel with a running index. Choices that stop or affect later prompts
 * are written to LocalHistory and saved at once.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowRateMeDialogCommand : AsyncCommand
    {
        [Inject]
        protected IHelpshiftService _helpshiftService;

        [Inject] 
        protected ITrackingService _trackingService;
        
        [Inject]
        protected ConfigService _configService;

        /// <summary>
        /// Position of the next funnel step; it is reset to 0 at the start of each run and advanced
        /// by one per tracked step.
        /// </summary>
        private int _stepIndex;
        
        protected override IEnumerator Run()
        {
            SBDebug.AddBreadcrumb("ShowRateMeDialog");
            
            // Read first, before OnShowRateMe and the save below touch the history.
            bool isUpdate = LocalHistory.Instance.ShouldRateMeBeConsideredUpdate();
            
            // Update last time showed rate me
            LocalHistory.Instance.OnShowRateMe();
            // Saved before any modal appears, so the showing is recorded even if the flow is left
            // midway.
            LocalHistory.Save();

            _stepIndex = 0;
            // "start" is tracked at index 0; for example, the steps go start, then no_dont_like at
            // 1, then no_feedback at 2.
            TrackStepAndIncrementIndex("start");
            
            yield return _coroutineRunner.StartRoutine(AndroidRateFlow(isUpdate));

        }

        private IEnumerator AndroidRateFlow(bool isUpdate)
        {
            var yesNoCommand = _commandFactory.Get<ShowModalDialogCommand<RateMeYesNoAndroidRoot, RateMeYesNoRoot.Result>>();
            // The configure callback sets the question text on the modal root.
            yield return yesNoCommand.ExecuteAsync(root => root.Configure(isUpdate));
            
            var result = yesNoCommand.UserAction;
            // There is no default branch, so any other result ends the flow with nothing tracked
            // beyond start.
            switch (result)
            {
                case RateMeYesNoRoot.Result.Yes:
                    RateNow();
                    yield break;
                case RateMeYesNoRoot.Result.No:
                    // Passing true means that on this path, closing the feedback modal also sets
                    // never-show-again.
                    yield return _coroutineRunner.StartRoutine(NoAndGiveFeedbackRoutine(true));
                    yield break;
                case RateMeYesNoRoot.Result.Cancel:
                    yield return _coroutineRunner.StartRoutine(CancelRoutine());
                    yield break;
            }
        }
        
        private void IOSNativeRateFlow()
        {
            SBDebug.AddBreadcrumb("RateMe:NativeIOSPopup");
            TrackStepAndIncrementIndex("ios_native_handover");
            // Hands the prompt to the platform review request without showing an in-game modal.
            NativeReviewRequest.RequestReview();
        }
        
        // Unused, kept if we want to test a a/b test for this later
        private IEnumerator IOSRateFlow(bool isUpdate)
        {
            var yesNoCommand = _commandFactory.Get<ShowModalDialogCommand<RateMeYesNoRoot, RateMeYesNoRoot.Result>>();
            yield return yesNoCommand.ExecuteAsync(root => root.Configure(isUpdate));
            
            var result = yesNoCommand.UserAction;
            switch (result)
            {
                case RateMeYesNoRoot.Result.Yes:
                    SBDebug.AddBreadcrumb("RateMe:Yes");
                    TrackStepAndIncrementIndex("yes_like");
                    // A yes here leads to a second modal offering rate now, later or never.
                    var yesCommand = _commandFactory.Get<ShowModalDialogCommand<RateMeYesRoot, RateMeYesRoot.Result>>();
                    yield return yesCommand.ExecuteAsync();
                    
                    var yesResult = yesCommand.UserAction;
                    switch (yesResult)
                    {
                        case RateMeYesRoot.Result.RateNow:
                            RateNow();
                            break;
                        case RateMeYesRoot.Result.Never:
                            TrackStepAndIncrementIndex("never");
                            NeverAskAgain();
                            break;
                        // Asking later only tracks the step; nothing is saved, so the usual
                        // conditions decide the next prompt.
                        case RateMeYesRoot.Result.AskLater:
                            TrackStepAndIncrementIndex("later");
                            break;
                    }
                    yield break;
                case RateMeYesNoRoot.Result.No:
                    // Passing false means that in this flow, closing the feedback modal leaves
                    // later prompts allowed; only the dislike flag is set.
                    yield return _coroutineRunner.StartRoutine(NoAndGiveFeedbackRoutine(false));
                    yield break;
                case RateMeYesNoRoot.Result.Cancel:
                    yield return _coroutineRunner.StartRoutine(CancelRoutine());
                    yield break;
            }
        }

        private void RateNow()
        {
            SBDebug.AddBreadcrumb("RateMe:RateNow");
            TrackStepAndIncrementIndex("rate_app_now");
            
            var updateURLs = _configService.GetConfig<GeneralConfig>().updateURLs;
            // The store URL is picked from the general config for the current environment.
            var url = updateURLs.GetURL(SbsEnvironment.CurrentEnvironment);
            Application.OpenURL(url);
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android we don't have a way to know if the user actually submitted a rating or not.
                // Because of this we should not show the prompt again if the user goes to the store once.
                // Not a concern on iOS as the request review API handles not showing the prompt twice.
                NeverAskAgain();
            }
        }

        private void NeverAskAgain()
        {
            LocalHistory.Instance.rateMe.neverShowAgain = true;
            // Saved right away so the choice is kept beyond the session.
            LocalHistory.Save();
        }
        
        private IEnumerator NoAndGiveFeedbackRoutine(bool neverAskAgainOnCancel)
        {
            SBDebug.AddBreadcrumb("RateMe:NoAndGiveFeedback");
            TrackStepAndIncrementIndex("no_dont_like");
            // Set and saved before the feedback modal shows, so the dislike is kept whatever the
            // player picks next.
            LocalHistory.Instance.rateMe.didNotLikeCurrentVersion = true;
            LocalHistory.Save();
            var feedbackCommand = _commandFactory.Get<ShowModalDialogCommand<RateMeFeedbackRoot, RateMeFeedbackRoot.Result>>();
            yield return feedbackCommand.ExecuteAsync();
            
            var result = feedbackCommand.UserAction;
            switch (result)
            {
                case RateMeFeedbackRoot.Result.GiveFeedback:
                    _helpshiftService.ShowRatingFeedback();
                    var thankYouCommand = _commandFactory.Get<ShowModalDialogCommand<RateMeThankYouRoot>>();
                    // submitted_feedback is tracked only after the thank-you modal closes.
                    yield return thankYouCommand.ExecuteAsync();
                    TrackStepAndIncrementIndex("submitted_feedback");
                    break;
                case RateMeFeedbackRoot.Result.Close:
                    TrackStepAndIncrementIndex("no_feedback");
                    if (neverAskAgainOnCancel)
                    {
                        NeverAskAgain();
                    }
                    break;
            }
        }
        
        private IEnumerator CancelRoutine()
        {
            SBDebug.AddBreadcrumb("RateMe:Cancel");
            TrackStepAndIncrementIndex("cancel");
            // Only tracks the step; nothing is saved, so the prompt can come again once its
            // conditions pass.
            yield break;
        }

        private void TrackStepAndIncrementIndex(string step)
        {
            _trackingService.TrackRatingFunnel(step, _stepIndex);
            _stepIndex++;
        }
        
    }
}
