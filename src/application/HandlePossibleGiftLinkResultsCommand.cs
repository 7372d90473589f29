/*
 * Applies all stored gift link rewards and clears the stored results. It then shows one modal per
 * reward, followed by one modal per error, each waiting for the previous one to finish.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class HandlePossibleGiftLinkResultsCommand : AsyncCommand
    {
        private List<GiftLinkPayload> _rewards;
        private List<GiftLinkProcess.ErrorType> _errors;

        protected override IEnumerator Run()
        {
            if (LocalHistory.Instance.HaveGiftLinkRewardsOrErrorsToShow())
            {
                // Copies are taken so that the stored lists can be cleared before any dialog is
                // shown.
                _rewards = new List<GiftLinkPayload>( LocalHistory.Instance.giftLinkResults.toBeAppliedRewards );
                _errors  = new List<GiftLinkProcess.ErrorType>( LocalHistory.Instance.giftLinkResults.toBeShownErrors );

                foreach (GiftLinkPayload reward in _rewards)
                {
                    _commandFactory.Get<ApplyGiftLinkPayloadCommand>().Execute(reward);
                }
              
                // Clearing and saving happen after every reward is applied and before the first
                // dialog, so a later run does not apply the same rewards again.
                LocalHistory.Instance.ClearGiftLinkRewardsAndErrors();
                LocalHistory.Save();

                foreach (GiftLinkPayload rewardPayload in _rewards)
                {
                    // Copied into a local so that each lambda captures its own payload.
                    GiftLinkPayload payload = rewardPayload;
                    yield return _commandFactory.Get<ShowModalDialogCommand<GiftLinkDialogRoot>>().ExecuteAsync( (GiftLinkDialogRoot root) => root.Configure(payload) );
                }
                
                foreach(GiftLinkProcess.ErrorType errorType in _errors)
                {
                    GiftLinkProcess.ErrorType type = errorType;
                    yield return _commandFactory.Get<ShowModalDialogCommand<GiftLinkErrorDialogRoot>>().ExecuteAsync( (GiftLinkErrorDialogRoot root) => root.Configure(type) );
                }
            }
        }
    }
}
