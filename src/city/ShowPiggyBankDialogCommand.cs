/*
 * Shows the piggy bank dialog with the coins gained since the player last looked. If the player
 * buys, it marks the bank as being opened and runs the reveal flow. Before showing, it repairs
 * inconsistent amounts and stores the current amount as last seen, so the next showing animates
 * only new growth.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowPiggyBankDialogCommand : BaseAsyncCommand
    {
        [Inject]
        protected ConfigService _configService = null;
        [Inject]
        protected UserDataModel _userDataModel = null;

        public Coroutine ExecuteAsync()
        {
            return StartCoroutine(Run());
        }

        public IEnumerator Run()
        {
            PiggyBankConfig config = _configService.GetConfig<PiggyBankConfig>();
            IPiggyBankProgressReadonly progress = _userDataModel.GetProgress().GetPiggyBankProgress();
            int currentAmount = progress.GetPiggyBankAmount();
            int lastSeenAmount = progress.GetLastSeenPiggyBankAmount();
            int minThreshold = config.minRewardThreshold;
            int maxThreshold = config.maxRewardThreshold;
            string productId = config.productId;
            float usDollarPrice = config.usDollarPrice;

            //Check for exploit
            if (lastSeenAmount > currentAmount || currentAmount > maxThreshold)
            {
                _userDataModel.ModifyProgress(new CapPiggyBankRewardToThresholdTransaction(maxThreshold));
                currentAmount = progress.GetPiggyBankAmount();
                lastSeenAmount = progress.GetLastSeenPiggyBankAmount();
            }

            // Saved before the dialog opens, while the dialog still gets lastSeenAmount as
            // previousAmount to animate from.
            _userDataModel.ModifyProgress(new SetLastSeenPiggyBankRewardAmountTransaction(currentAmount));

            ShowModalDialogCommand<PiggyBankDialogRoot, PiggyBankDialogRoot.Result> showPiggyBankCommand = _commandFactory.Get<ShowModalDialogCommand<PiggyBankDialogRoot, PiggyBankDialogRoot.Result>>();
            yield return showPiggyBankCommand.ExecuteAsync(
                beforeShowCallback: (PiggyBankDialogRoot root) =>
                {
                    // Configuring in the before-show callback means the dialog's config exists
                    // before its open sequence is built.
                    root.Configure(new PiggyBankDialogRoot.Config
                    {
                        previousAmount = lastSeenAmount,
                        currentAmount = currentAmount,
                        minTargetAmount = minThreshold,
                        maxTargetAmount = maxThreshold,
                        productId = productId,
                        usDollarPrice = usDollarPrice
                    });
                }
            );

            if (showPiggyBankCommand.UserAction == PiggyBankDialogRoot.Result.Buy)
            {
                // The in-progress flag and the bought amount are written before the reveal flow,
                // which reads the bought amount back from progress.
                _userDataModel.ModifyProgress(new SetIsInProgressOfOpeningPiggyBankTransaction(isInProgress: true, boughtAmount: currentAmount));
                yield return _commandFactory.Get<ShowPiggyBankRevealDialogCommand>().ExecuteAsync();
            }
        }
    }
}
