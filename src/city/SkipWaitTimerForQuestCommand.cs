/*
 * Lets the user pay hard currency to end the wait on a quest of one difficulty. Run looks up the
 * price for that difficulty, records the product choice in the hard-currency funnel, and awaits
 * SpendCoinsCommand. Only if the spend succeeded does it track the skip, play the purchase sound
 * and apply the skip transaction.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class SkipWaitTimerForQuestCommand : BaseAsyncCommand
    {
        [Inject]
        protected IDateTimeService _dateTimeService { get; set; }

        [Inject]
        protected ConfigService _configService { get; set; }

        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        public UnityEngine.Coroutine ExecuteAsync(QuestDifficulty difficulty)
        {
            return StartCoroutine(Run(difficulty));
        }

        private IEnumerator Run(QuestDifficulty difficulty)
        {
            var _questConfig = _configService.GetConfig<QuestConfig>();
            int price = _questConfig.GetSkipCooldownPrices(difficulty);

            // Hard Currency Funnel Tracking
            var _hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData(
                "quest_skip",
                "quests_popup",
                false,
                default(TierPath));
            // The difficulty-specific product is recorded with its price before any coins are
            // spent, so the funnel step is tracked even when the purchase fails.
            _hardCurrencyFlowTrackingData.ProductSelected(
                TrackingConstants.HardCurrency.Types.ForQuestDifficulty(difficulty), 1, price);
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

            SpendCoinsCommand spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
            yield return spendCoinsCommand.ExecuteAsync(price, _hardCurrencyFlowTrackingData);

            // A failed spend leaves the quest and its timer unchanged.
            if (spendCoinsCommand.WasSuccessful)
            {
                var userProgress = _userDataModel.GetProgress();
                IQuestProgressReadonly questProgress = userProgress.GetQuestProgress();
                SingleQuestProgress currentQuest = questProgress.GetCurrentQuest(difficulty);

                // The skip is tracked with the quest as it was before the transaction below
                // changes it.
                _commandFactory.Get<TrackQuestActionCommand>().Execute(TrackQuestActionCommand.Action.SkipQuest, currentQuest);
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_SUCCESFULL);
                _userDataModel.ModifyProgress(new SkipWaitTimerForQuestTransaction(difficulty, _dateTimeService));
            }
        }
    }
}
