/*
 * Runs the daily reward flow as one coroutine: it checks eligibility, resolves the next reward's
 * cycle and contents, shows the modal dialog and waits for the player's choice, then claims the
 * rewards and advances progress. If any check before the dialog fails, the run ends without
 * advancing progress, so the same day is attempted again on the next run. Open and collect events
 * are tracked around the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.dailyReward;


namespace fenlevio.application {
    public class TryShowDailyRewardDialogCommand : AsyncCommand {
        [Inject]
        protected IDailyRewardsService _dailyRewardsService;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected ITrackingService _trackingService;

        protected override IEnumerator Run() {
            if (_featureFlags.dailyReward && _dailyRewardsService.IsEligible()) {
                int rewardDay = _dailyRewardsService.GetNextRewardDay();
                // A non-positive day means the streak has not started yet (or no inventory was found),
                // so progress is advanced without showing a dialog.
                if (rewardDay <= 0) {
                    _commandFactory.Get<AdvanceDailyRewardProgressCommand>().Execute();
                    yield break;
                }
                DailyRewardIndex rewardIndex;

                if (!_dailyRewardsService.TryGetNextRewardIndex(out rewardIndex)) {
                    SBDebug.LogWarning("Unable to find a valid reward index in TryShowDailyRewardDialogCommand ");
                    yield break;
                }

                List<RewardItemConfig> rewards = _commandFactory.Get<GetDailyRewardCommand>().Execute();

                if (rewards.Count == 0) {
                    SBDebug.LogWarning("No rewards in TryShowDailyRewardDialogCommand");
                    yield break;
                }

                DailyRewardConfig dailyRewardConfig = _configService.GetConfig<DailyRewardConfig>();
                DailyRewardCycleConfig cycle = dailyRewardConfig.cycles[rewardIndex.cycleIndex];
                // The panel has exactly five slots, so a cycle of any other length is refused
                // before the dialog opens.
                if (cycle.GetDayCount() != DailyRewardCyclePanel.SUPPORTED_ELEMENT_COUNT) {
                    SBDebug.LogWarning($"Daily reward config expects {DailyRewardCyclePanel.SUPPORTED_ELEMENT_COUNT} day cycles.");
                    yield break;
                }
                CalculateAvailableRewardItemCommand calculateAvailableRewardItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                // The cycle's reward list is replaced with the result of
                // CalculateAvailableRewardItemCommand before the dialog is configured with this
                // cycle.
                cycle.rewards = calculateAvailableRewardItemCommand.Execute(cycle.rewards);

                DailyRewardBoxConfig boxConfig;
                if (!dailyRewardConfig.boxes.TryGetValue(cycle.boxId, out boxConfig)) {
                    SBDebug.LogWarning($"Failed to find box config in TryShowDailyRewardDialogCommand for cycle {rewardIndex.cycleIndex} with id {cycle.boxId}");
                    yield break;
                }

                int totalConfigDays = dailyRewardConfig.GetTotalDayCount();

                TrackOpen(rewardDay, rewardIndex.cycleIndex);

                ShowModalDialogCommand<DailyRewardDialogRoot, DailyRewardDialogRoot.UserAction> showDialogCommand = _commandFactory.Get<ShowModalDialogCommand<DailyRewardDialogRoot, DailyRewardDialogRoot.UserAction>>();

                // The coroutine resumes only after the dialog closes, and UserAction then holds
                // how it was closed.
                yield return showDialogCommand.ExecuteAsync(
                    (DailyRewardDialogRoot root) => {
                        root.Configure(cycle, boxConfig.GetBoxType(), rewardIndex, rewardDay, totalConfigDays, rewards);
                    }
                );

                // Any action other than ClaimDouble claims the single amount.
                bool isDoubleReward = (showDialogCommand.UserAction == DailyRewardDialogRoot.UserAction.ClaimDouble);

                TrackCollect(rewardDay, rewardIndex.cycleIndex);

                ClaimRewardItemTrackingData deltas = new ClaimRewardItemTrackingData();
                // Rewards are claimed under the label daily_login_bonus, with the 1-based reward
                // day passed as a string.
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, "daily_login_bonus", $"{rewardDay}", isDoubleReward, ref deltas);

                // Progress advances only after the claim, so the next run reads the following
                // reward day.
                _commandFactory.Get<AdvanceDailyRewardProgressCommand>().Execute();
            }
        }

        /// <summary>
        /// Sends the dialog-open event with the 1-based reward day and the 0-based cycle index.
        /// </summary>
        private void TrackOpen(int day, int cycleIndex) {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("dlb_action", "open");
            dict.Add("dlb_day", day);
            dict.Add("dlb_cycle", cycleIndex);

            _trackingService.TrackDailyBonus(dict);
        }

        /// <summary>
        /// Sends the same fields as TrackOpen with the action set to collect, after the dialog
        /// closes and before the claim.
        /// </summary>
        private void TrackCollect(int day, int cycleIndex) {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("dlb_action", "collect");
            dict.Add("dlb_day", day);
            dict.Add("dlb_cycle", cycleIndex);

            _trackingService.TrackDailyBonus(dict);
        }
    }
}
