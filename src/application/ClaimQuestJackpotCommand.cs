/*
 * Grants the quest jackpot once the collected amount reaches the configured threshold, then rolls
 * the next jackpot and shows the rewards. ExecuteAsync reads the quest progress and hands it to
 * the Run coroutine. Run claims the filtered prize items and records tracking and mission
 * completion. It then registers a new jackpot that carries over any surplus, and only after that
 * opens the rewards dialog with the box sprites passed in. Below the threshold the coroutine ends
 * without changing anything or opening a dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application
{

    public class ClaimQuestJackpotCommand : BaseAsyncCommand
    {
        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        [Inject]
        protected ConfigService _configService { get; set; }

        [Inject]
        protected IDateTimeService _dateTimeService { get; set; }

        public Coroutine ExecuteAsync(QuestProgressDialogRoot.QuestRewardSpriteSettings questRewardSpriteSettings)
        {
            return StartCoroutine(Run(
                _userDataModel.GetProgress().GetQuestProgress()
                , questRewardSpriteSettings
            ));
        }

        private IEnumerator Run(IQuestProgressReadonly questProgress, QuestProgressDialogRoot.QuestRewardSpriteSettings questRewardSpriteSettings)
        {
            var config = _configService.GetConfig<QuestConfig>();

            if (questProgress.GetCurrentAmountForJackpot() >= config.GetNeededAmountForJackpot())
            {
                // Any surplus beyond the threshold is kept for the next jackpot: with 12 collected
                // and 10 needed, carryOver is 2 and is passed to RegisterJackpotTransaction.
                var carryOver = questProgress.GetCurrentAmountForJackpot() - config.GetNeededAmountForJackpot();

                var dialogConfig = new RewardsPanel.Config()
                {
                    hasOpenBoxPhase = true,
                    titleText = L.Format(LocaKeys.QUESTS_main_reward_title),
                    descriptionText = L.Format(LocaKeys.QUESTS_main_reward_description),
                    closedBoxSprite = questRewardSpriteSettings.questRewardClosedSprite,
                    openedBoxSprite = questRewardSpriteSettings.questRewardOpenedSprite
                };

                var calculateAvailableRewardItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();

                // The prize list is copied into a new list before filtering. The jackpot id read
                // here is still the one being claimed, because the next jackpot is registered
                // further down.
                var jackpotRewardsList = new List<RewardItemConfig>(config.GetJackpotPrize(questProgress.GetCurrentJackpotId()));
                var rewards = calculateAvailableRewardItemCommand.Execute(jackpotRewardsList);

                ClaimRewardItemTrackingData trackingDeltas = new ClaimRewardItemTrackingData();
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, "quest_main_prize", questProgress.GetCurrentJackpotId(), false, ref trackingDeltas);

                _commandFactory.Get<TrackQuestActionCommand>().Execute(TrackQuestActionCommand.Action.PrizeUnlocked);
                _commandFactory.Get<city.CompleteRepeatableMissionCommand>().Execute(MissionConfig.MissionType.Quest);

                // prevId must be read before ModifyProgress below registers the next jackpot.
                var prevId = questProgress.GetCurrentJackpotId();
                var jackpotsCount = config.jackpots.Count;
                // Random.Range with integer arguments excludes the upper bound, so the index lies
                // in 0..jackpotsCount-1.
                var jackpotIndex = UnityEngine.Random.Range(0, jackpotsCount);
                var jackpotId = config.jackpots[jackpotIndex].id;

                // If the roll repeats the claimed jackpot, the next entry is used instead,
                // wrapping to 0 after the last: with three jackpots and a matching index 2, index
                // 0 is taken. With a single jackpot the same id comes back.
                if (jackpotId.Equals(prevId))
                {
                    jackpotId = config.jackpots[(jackpotIndex + 1) % jackpotsCount].id;
                }

                _userDataModel.ModifyProgress(new RegisterJackpotTransaction(jackpotId, _dateTimeService, carryOver));

                // The dialog is awaited after every progress change, so the reward and the new
                // jackpot are already recorded when it opens.
                yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>().ExecuteAsync(
                    (root) =>
                        root.Configure(
                            rewards
                            , L.Format(LocaKeys.QUESTS_main_reward_header)
                            , dialogConfig
                            , null
                        )
                );
            }
        }
    }
}
