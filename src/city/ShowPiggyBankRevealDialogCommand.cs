/*
 * Runs the piggy bank reveal dialog, then grants the bought amount as coins in a rewards dialog
 * and refreshes the city piggy bank button. The callback given as the second argument reads the
 * amount recorded when the purchase started, clears the in-progress flag and starts the rewards
 * dialog. The rewards dialog's coroutine is awaited last.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowPiggyBankRevealDialogCommand : BaseAsyncCommand
    {
        [Inject]
        protected UserDataModel _userDataModel = null;
        [Inject]
        protected MapUIModel _mapUIModel = null;

        public Coroutine ExecuteAsync()
        {
            return StartCoroutine(Run());
        }

        public IEnumerator Run()
        {
            Coroutine showRewardDialogRoutine = null;

            yield return _commandFactory.Get<ShowModalDialogCommand<PiggyBankRevealDialogRoot>>().ExecuteAsync(null, root =>
            {
                // Read before the transaction below, which passes boughtAmount 0.
                int piggyBankAmount = _userDataModel.GetProgress().GetPiggyBankProgress().GetBoughtAmountOfPiggyBankOpeningInProgress();
                string titleText = L.Format(LocaKeys.PIGGYBANK_reward_header);

                RewardsPanel.Config rewardConfig = new RewardsPanel.Config()
                {
                    titleText = L.Format(LocaKeys.PIGGYBANK_reward_got),
                    descriptionText = L.Format(LocaKeys.PIGGYBANK_reward_description),
                };

                // A single coins entry carrying the whole bought amount.
                List<RewardItemConfig> rewardList = new List<RewardItemConfig>()
                {
                    new RewardItemConfig()
                    {
                        type = RewardItemType.Coins.ToString(),
                        amount = piggyBankAmount
                    }
                };

                _userDataModel.ModifyProgress(new SetIsInProgressOfOpeningPiggyBankTransaction(isInProgress: false, boughtAmount: 0));

                showRewardDialogRoutine = _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>().ExecuteAsync(r =>
                {
                    r.Configure(rewardList, titleText, rewardConfig);
                });
            });

            // The city button is refreshed after the reveal dialog and before the wait on the
            // rewards dialog; it is skipped when the map UI is in use.
            if (!_mapUIModel.IsUsingMapUI)
            {
                SceneRoot.GetInstance<CityUIRoot>().UpdatePiggyBankButton();
            }

            // If the callback never ran, the routine is still null and this yield waits only one
            // frame.
            yield return showRewardDialogRoutine;
        }
    }
}
