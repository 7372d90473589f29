/*
 * Drives the quest progress dialog: one panel per quest difficulty, plus a jackpot progress bar
 * and prize list. Configure must run before the dialog opens, because the open sequence reads the
 * stored progress and each panel's quest. Opening animates the panels and records their amounts as
 * seen. It reveals the trader and, when the animation completes, auto-opens the info dialog the
 * first time. It then claims rewards in a loop, jackpot first. Panel signals route to replacing a
 * quest, buying off its wait timer, or closing the dialog with a Result. Every dismissal marks the
 * dialog as seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class QuestProgressDialogRoot : 
        AnimatedModalSceneRoot<QuestProgressDialogRoot.Result>
    {
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITimerServiceEngine _timerServiceEngine;
        [Inject] protected IQuestCityQueries _queries;
        [Inject] protected IDateTimeService _dateTimeService;
        
        /// <summary>
        /// Indexed through PanelIndexOfDifficulty: Easy 0, Medium 1, Hard 2.
        /// </summary>
        public QuestProgressPanel[] questProgressPanels;
        public ProgressBarBehaviour jackpotProgressBarBehaviour;
        public RewardListBehaviour jackpotRewardListBehaviour;
        public TooltipBehaviour jackpotRewardsTooltip;
        public Button closeButton;
        public Button infoButton;
        public Button mainPrizeTooltipButton;
        public QuestRewardSpriteSettings questRewardSpriteSettings;

        [Header("Animation")] 
        public CanvasGroup traderCanvas;

        /// <summary>
        /// Passed to ClaimQuestJackpotCommand when the jackpot is claimed.
        /// </summary>
        [Serializable]
        public class QuestRewardSpriteSettings
        {
            public Sprite questRewardClosedSprite;
            public Sprite questRewardOpenedSprite;
        }
        
        /// <summary>
        /// Null until Configure runs. The open sequence, the claim loop and the panel handlers all
        /// read it.
        /// </summary>
        private IQuestProgressReadonly _questProgress;
        private QuestConfig _questConfig;
        
        
        /// <summary>
        /// define the results of the quest node
        /// </summary>
        public enum ResultType
        {
            Cancel = 0,
            Level = 1,
            Worldhub = 2,
            BlockerNode = 3,
            Trader = 4,
            Factory = 5,
            Wheel = 6
        }

        /// <summary>
        /// the result of this dialog when closing
        /// </summary>
        public struct Result
        {
            public ResultType resultType;
            public NodePath showMeNodePath;
        }
        
        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            infoButton.AddClickListener(ShowInfoDialog);
            mainPrizeTooltipButton.AddClickListener(jackpotRewardsTooltip.ToggleTooltip);
        }


        /// <summary>
        /// Runs for every dismissal path, including Cancel, Worldhub and show-me.
        /// </summary>
        protected override void OnDismiss()
        {
            _userDataModel.ModifyProgress(new MarkQuestProgressDialogAsSeenTransaction(_dateTimeService));
        }
        
        /// <summary>
        /// The jackpot is configured before the panels. Both need the progress and config stored
        /// just above.
        /// </summary>
        public void Configure(IQuestProgressReadonly questProgress, QuestConfig questConfig)
        {
            _questProgress = questProgress;
            _questConfig = questConfig;
            
            ConfigureJackpot();
            ConfigureQuestPanels();
        }
        
        private void ConfigureQuestPanels()
        {
            var panelsToSetup = EnumUtils.GetValues<QuestDifficulty>();
            // If the array is null or has fewer entries than QuestDifficulty has values, no panel
            // is configured at all.
            if (questProgressPanels != null && questProgressPanels.Length >= panelsToSetup.Count)
            {
                foreach (var difficulty in panelsToSetup)
                {
                    ConfigureQuestPanel(difficulty);
                }
            }
        }
        
        private void ConfigureQuestPanel(QuestDifficulty difficulty)
        {
            var panelIndex = PanelIndexOfDifficulty(difficulty);
            questProgressPanels[panelIndex].Setup(_questProgress.GetCurrentQuest(difficulty), _questConfig, _timerServiceEngine, _queries, _userDataModel.GetProgress().GetWorldProgress());
            // Listeners are added on every call, and ClaimAllRewardsRoutine calls this again for
            // each claimed quest; AddListener skips a handler the signal already holds.
            questProgressPanels[panelIndex].OnBuySignal.AddListener(HandleQuestBuyButton);
            questProgressPanels[panelIndex].OnGotoWorldConfirmedSignal.AddListener(HandleGotoWorldButton);
            questProgressPanels[panelIndex].OnShowMeSignal.AddListener(HandleShowMeButton);
            questProgressPanels[panelIndex].OnSkipQuestSignal.AddListener(HandleSkipQuestButton);
        }

        public void ConfigureJackpot()
        {
            // The bar takes raw amounts, for example 30 current against 100 needed.
            var currentAmount = _questProgress.GetCurrentAmountForJackpot();
            var neededAmount = _questConfig.GetNeededAmountForJackpot();
            jackpotProgressBarBehaviour.SetProgress(currentAmount, neededAmount);

            var jackpotId = _questProgress.GetCurrentJackpotId();
            var prizeConfigs = _questConfig.GetJackpotPrize(jackpotId);
            // The jackpot's prize configs are copied into a list and filtered by
            // CalculateAvailableRewardItemCommand. Only the filtered items are shown.
            var prizeList = new List<RewardItemConfig>(prizeConfigs);
            var calculateAvailableRewardItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
            var availableConfigs = calculateAvailableRewardItemCommand.Execute(prizeList);
            jackpotRewardListBehaviour.Setup(availableConfigs);
        }


        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();
            // Building these animations also writes a last-seen amount per panel into user
            // progress.
            AppendUpdateQuestsProgressAnimations(sequence);

            // Both flags are captured now, so OnComplete acts on the state at opening, not at
            // completion.
            var hasSeenFirstQuestInfoAutoOpen = _questProgress.HasSeenFirstQuestInfoAutoOpen();
            var hasClaimableRewards = _queries.HasClaimableQuestsOrJackpot();
            
            sequence.OnComplete(() =>
            {
                if (!hasSeenFirstQuestInfoAutoOpen)
                {
                    // The flag is stored before the dialog is shown, so the auto-open happens only
                    // once.
                    _userDataModel.ModifyProgress(new SetHasSeenFirstQuestInfoAutoOpen());
                    ShowInfoDialog();
                }

                if (hasClaimableRewards)
                {
                    // The info dialog's ExecuteAsync is not awaited, so claiming starts in the
                    // same callback.
                    StartCoroutine(ClaimAllRewardsRoutine());
                }
            });
            
            // Runs alongside the returned sequence instead of being part of it.
            StartCoroutine(ShowLlamaRoutine());
            return sequence;
        }

        private IEnumerator ShowLlamaRoutine()
        {
            var delay = 0.2f;
            var moveOutDuration = 0.3f;
            // After 0.2s the trader fades in from 0 and rises from 200 units below its local Y
            // over 0.3s. Its message is set at the same moment.
            var sequence = 
                TweenFactory.CityMapSequence()
                    .Insert(delay, traderCanvas.DOFade(0f, moveOutDuration).From())
                    .Insert(delay, traderCanvas.transform.DOLocalMoveY(-200f, moveOutDuration).From(true))
                    .InsertCallback(delay, () =>
                    {
                        traderCanvas.GetComponent<TraderBehaviour>().SetTraderMessage(true,  L.Format(LocaKeys.QUESTS_questscreen_info_button_text));
                    });
            yield return sequence.WaitForCompletion();
        }

        private IEnumerator ClaimAllRewardsRoutine()
        {
            // Each pass claims one item, the jackpot before any quest, then animates the bar to
            // the new amount. The loop repeats while anything stays claimable.
            while (_queries.HasClaimableQuestsOrJackpot())
            {
                //first prio = jackpot
                if (_queries.IsJackpotClaimable())
                {
                    var showClaimJackpotDialog = _commandFactory.Get<ClaimQuestJackpotCommand>();
                    yield return showClaimJackpotDialog.ExecuteAsync(questRewardSpriteSettings);
                }
                else if (_queries.HasClaimableQuests())
                {
                    var claimableQuest = _queries.GetClaimableQuest();
                    var showClaimQuestDialog = _commandFactory.Get<ClaimQuestRewardsCommand>();
                    yield return showClaimQuestDialog.ExecuteAsync(claimableQuest);
                    // The panel is rebuilt so it shows the quest that replaced the claimed one.
                    ConfigureQuestPanel(claimableQuest.difficulty);
                }
                
                // check progress to decide if we have to claim again, refill animation
                var currentAmount = _questProgress.GetCurrentAmountForJackpot();
                var sequence = jackpotProgressBarBehaviour.AnimateTo(currentAmount, TweenFactory.CityMapSequence(), 0.2f, 1.5f);
                yield return sequence.WaitForCompletion();
                
            }
            // After the loop, the bar and prize list are reset from current progress, which may
            // point to a different jackpot id.
            ConfigureJackpot();
        }

        private int PanelIndexOfDifficulty(QuestDifficulty difficulty)
        {
            switch (difficulty)
            {
                case QuestDifficulty.Easy:
                    return 0;
                case QuestDifficulty.Medium:
                    return 1;
                case QuestDifficulty.Hard:
                    return 2;
                default:
                    // Unknown difficulties fall back to index 0, the Easy panel.
                    SBDebug.LogWarning("Undefined panel for difficulty: " + difficulty);
                    return 0;
            }
        }
        
        
        /// <summary>
        /// Appends animations to the given Sequence. If Sequence is null a CityMapSequence will be created an appended.
        /// </summary>
        /// <param name="sequence">the sequence to append the animations to. creates a new one if <code> null </code>.</param>
        /// <returns></returns>
        private Sequence AppendUpdateQuestsProgressAnimations(Sequence sequence = null)
        {
            // Each panel's QuestProgress is read, so the panels must already be set up. Calling
            // this again rewrites the last-seen amounts.
            sequence = sequence ?? TweenFactory.CityMapSequence();
            foreach (var panel in questProgressPanels)
            {
                panel.AppendOpenSequenceAnimations(sequence);
                _userDataModel.ModifyProgress(new SetLastSeenAmountOfQuestTransaction(panel.QuestProgress.difficulty));
            }

            return sequence;
        }
        
        private void HandleSkipQuestButton(SingleQuestProgress quest)
        {
            var difficulty = quest.difficulty;
            // The command reports whether the quest was replaced. If it returns false, nothing is
            // tracked and the panel keeps its quest.
            var wasSkipped = _commandFactory.Get<ReplaceQuestCommand>().Execute(difficulty);
            if (wasSkipped)
            {
                _commandFactory.Get<TrackQuestActionCommand>().Execute(TrackQuestActionCommand.Action.AbortQuest, quest);
                
                var index = PanelIndexOfDifficulty(difficulty);
                var panel = questProgressPanels[index];
                panel.ShowQuestData(_questProgress.GetCurrentQuest(difficulty));
            }
        }

        private void HandleGotoWorldButton(SingleQuestProgress quest)
        {
            // This Result carries no node path.
            Dismiss(new Result
            {
                resultType = ResultType.Worldhub,
            });
        }

        /// <summary>
        /// Waits for the timer-skip command, redraws that panel, and replays the progress
        /// animations for all panels. Claims then run inside this routine, so it finishes only
        /// after they do.
        /// </summary>
        private IEnumerator BuySkipQuestRoutine(QuestDifficulty difficulty)
        {
            var skipWaitTimerCommand = _commandFactory.Get<SkipWaitTimerForQuestCommand>();
            yield return skipWaitTimerCommand.ExecuteAsync(difficulty);
            
            var index = PanelIndexOfDifficulty(difficulty);
            var panel = questProgressPanels[index];
            panel.ShowQuestData(_questProgress.GetCurrentQuest(difficulty));
        
            var tweenSequence = AppendUpdateQuestsProgressAnimations();
            yield return tweenSequence.WaitForCompletion();
            
            if (_queries.HasClaimableQuestsOrJackpot())
            {
                yield return StartCoroutine(ClaimAllRewardsRoutine());
            }
        }
        
        private void HandleQuestBuyButton(SingleQuestProgress quest)
        {
            StartCoroutine(BuySkipQuestRoutine(quest.difficulty));
        }

        private void HandleShowMeButton(SingleQuestProgress questProgress)
        {
            var targetNode = _queries.GetShowMePath(questProgress.quest);
            // The path from GetShowMePath is handed straight to Dismiss.
            Dismiss(targetNode);
        }
        
        private void ShowInfoDialog()
        {
            // The returned async result is discarded, so this dialog stays open beneath the info
            // dialog.
            _commandFactory.Get<ShowQuestInfoDialogCommand>().ExecuteAsync();
        }
        
        private void HandleCloseButtonClicked() => Dismiss(new Result { resultType = ResultType.Cancel});
        
        protected override bool HandleBackButton()
        {
            Dismiss(new Result{resultType = ResultType.Cancel});
            // Returning true reports the back press as handled after the dialog is closed with
            // Cancel.
            return true;
        }
    }
}
