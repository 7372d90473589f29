/*
 * Quest panel that shows a single quest either as Active or as Waiting for a cooldown. Setup
 * stores the services, adds the skip button listeners and calls ShowQuestData. ShowQuestData binds
 * the button signals to the current quest, works out the state from the remaining wait time,
 * switches the state-specific elements and fills in the labels, the rewards, the timer or progress
 * bar, and the icon. AppendOpenSequenceAnimations then adds the progress bar catch-up to a
 * caller's opening sequence. The skip flow squashes and fades the panel's shared elements and
 * shows a confirmation tooltip; confirming or cancelling plays the reverse animation.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using TMPro;

namespace fenlevio.city
{
        public class QuestProgressPanel : MonoBehaviour
        {

                public enum State
                {
                        Active,
                        Waiting
                }

                public CountdownTimerBehaviour countdownTimer;
                public RewardListBehaviour rewardsList;
                public ProgressBarBehaviour progressBar;
                /// <summary>
                /// Gives the icon sprite for each quest type and subtype pair.
                /// </summary>
                public QuestDescriptionConfig questDescriptionConfig;

                public RectTransform questRewardsPanel;

                public TooltipBehaviour confirmPanelTooltip;

                public TooltipBehaviour goToWorldTooltip;
                public Button gotoWorldButton;
                public Button gotoWorldConfirmedButton;

                public Button buyButton;

                public Button showMeButton;

                public Button skipButton;
                public Button skipConfirmedButton;
                public Button skipCancelButton;

                public TextMeshProUGUI descriptionLabel;
                public TextMeshProUGUI buyLabel;

                public Image icon;

                public Transform gotoWorldPanel;
                public Transform showMePanel;

                /// <summary>
                /// Each signal is bound to its button with the quest currently shown, so a handler
                /// receives the right SingleQuestProgress.
                /// </summary>
                public ButtonSignal<SingleQuestProgress> OnShowMeSignal = new ButtonSignal<SingleQuestProgress>();
                public ButtonSignal<SingleQuestProgress> OnBuySignal = new ButtonSignal<SingleQuestProgress>();
                public ButtonSignal<SingleQuestProgress> OnGotoWorldConfirmedSignal = new ButtonSignal<SingleQuestProgress>();
                public ButtonSignal<SingleQuestProgress> OnSkipQuestSignal = new ButtonSignal<SingleQuestProgress>();

                /// <summary>
                /// Colour applied to rewardsPanelBg while Waiting. Active resets it to white.
                /// </summary>
                public Color rewardsPanelWaitingTint;
                public Image rewardsPanelBg;

                /// <summary>
                /// Target scale of the rewards panel while Waiting. Active scales it back to 1.
                /// </summary>
                [Header("Waiting State Overrides")]
                public float questRewardsScale = 0.9f;

                /// <summary>
                /// Faded and squashed as one group while the skip confirmation is on screen.
                /// </summary>
                public CanvasGroup allStatesElements;
                public Transform[] activeStateElements;
                public Transform[] waitingStateElements;

                private SingleQuestProgress _questProgress;

	#region Zenject Dependencies
	/// <summary>
	/// Supplied through Setup and kept for ShowQuestData and the state checks.
	/// </summary>
	private ITimerServiceEngine _timerServiceEngine;
	private QuestConfig _config;
	private IQuestCityQueries _queries;
	private IWorldProgressReadonly _worldProgress;
                #endregion
                public SingleQuestProgress QuestProgress => _questProgress;
                private Sequence _skipTooltipSequence;
                /// <summary>
                /// Guards the goto-world listener so that repeated Setup calls attach it only once.
                /// </summary>
                private bool _gotoWorldListenerAdded;
                /// <summary>
                /// Must run before ShowQuestData or AppendOpenSequenceAnimations, because those use
                /// _config, _queries and _worldProgress.
                /// </summary>
                public void Setup(SingleQuestProgress questProgress, QuestConfig config, ITimerServiceEngine timerServiceEngine, IQuestCityQueries queries, IWorldProgressReadonly worldProgress)
                {
                        _questProgress = questProgress;
                        _config = config;
                        _timerServiceEngine = timerServiceEngine;
                        _queries = queries;
                        _worldProgress = worldProgress;

                        if (!_gotoWorldListenerAdded)
                        {
                                gotoWorldButton.AddClickListener(goToWorldTooltip.ToggleTooltip);
                                _gotoWorldListenerAdded = true;
                        }

                        // Unlike the goto-world listener, these three registrations run on every
                        // Setup call.
                        skipButton.AddClickListener(() => HandleSkipButton());

                        skipCancelButton.AddClickListener(() => HandleSkipCancelledButton());
                        skipConfirmedButton.AddClickListener(() => ShowSkipCancelTooltipAnimation());

                        ShowQuestData(questProgress);
                }
                private void HandleSkipCancelledButton()
                {

                        ShowSkipCancelTooltipAnimation();

                }
                /// <summary>
                /// Does nothing while the confirmation tooltip is visible, so a second tap cannot
                /// restart the squash animation.
                /// </summary>
                private void HandleSkipButton()
                {
                        if (!confirmPanelTooltip.isShown)
                        {
                                ShowSkipTooltipAnimation();
                        }
                }

                /// <summary>
                /// Any positive remaining wait counts as Waiting, because double.Epsilon is the
                /// smallest positive double. For example, 0.5 seconds left gives Waiting, while
                /// TimeSpan.Zero or a negative span gives Active.
                /// </summary>
                private State GetQuestState(SingleQuestProgress questProgress)
                {
                        TimeSpan remainingWaitTime = _queries.GetRemainingWaitTime(questProgress);
                        if (remainingWaitTime.TotalSeconds > double.Epsilon)
                        {
                                return State.Waiting;
                        }
                        return State.Active;
                }

                /// <summary>
                /// Closes any open skip confirmation first, so a state change never leaves it
                /// showing. It then shows exactly one of the state element groups.
                /// </summary>
                private void ActivateUIBasedOnState(State state)
                {
                        confirmPanelTooltip.CloseTooltipAnimation();
                        foreach (var item in activeStateElements)
                        {
                                item.gameObject.SetActive(state == State.Active);
                        }

                        foreach (var item in waitingStateElements)
                        {
                                item.gameObject.SetActive(state == State.Waiting);
                        }

                        // When Active, "show me" is offered if the quest can be played in this
                        // city; otherwise the goto-world panel appears instead.
                        bool questActiveAndPlayable = _queries.IsActiveQuestPlayableInCity(_questProgress);

                        showMePanel.gameObject.SetActive(state == State.Active && questActiveAndPlayable);

                        bool questActiveAndNotPlayable = state == State.Active && !questActiveAndPlayable;
                        gotoWorldPanel.gameObject.SetActive(questActiveAndNotPlayable);

                        if (questActiveAndNotPlayable)
                        {
                                // Needs at least two unlocked cities. With 1 the button stays
                                // disabled; with 2 or more it becomes usable.
                                gotoWorldButton.interactable = _worldProgress.GetCitiesUnlocked() > 1;
                        }

                        // Waiting shrinks the rewards panel quickly with OutBack and tints the
                        // background. Active restores scale 1 over 0.2 seconds and a white
                        // background.
                        if (state == State.Waiting)
                        {
                                questRewardsPanel.gameObject.transform.DOScale(questRewardsScale, 0.1f).SetEase(Ease.OutBack);
                                rewardsPanelBg.color = rewardsPanelWaitingTint;
                        }
                        if (state == State.Active)
                        {
                                questRewardsPanel.gameObject.transform.DOScale(1.0f, 0.2f).SetEase(Ease.InBack);
                                rewardsPanelBg.color = Color.white;
                        }
                }

                private void BindButtons()
                {
                        OnShowMeSignal.BindToButton(showMeButton, _questProgress);
                        OnBuySignal.BindToButton(buyButton, _questProgress);
                        OnSkipQuestSignal.BindToButton(skipConfirmedButton, _questProgress);
                        OnGotoWorldConfirmedSignal.BindToButton(gotoWorldConfirmedButton, _questProgress);
                }

                /// <summary>
                /// Assigns _questProgress before BindButtons, because BindButtons reads the field
                /// to bind the buttons.
                /// </summary>
                public void ShowQuestData(SingleQuestProgress questProgress)
                {
                        _questProgress = questProgress;

                        BindButtons();

                        State state = GetQuestState(questProgress);

                        ActivateUIBasedOnState(state);

                        rewardsList.Setup(questProgress.rewards);

                        // Turning the panel off and on again makes Unity run OnDisable and
                        // OnEnable on its components.
                        questRewardsPanel.gameObject.SetActive(false);
                        questRewardsPanel.gameObject.SetActive(true);
                        // The skip price depends only on quest difficulty and is shown in both
                        // states.
                        int price = _config.GetSkipCooldownPrices(questProgress.difficulty);

                        buyLabel.text = L.FormatNumber(price);

                        // An Active quest shows its description with the current and needed
                        // amounts. A Waiting quest shows the generic new-task text instead.
                        if (state == State.Active)
                        {
                                descriptionLabel.text = LocalizationHelpers.GetQuestDescription(questProgress.quest.GetQuestType(), questProgress.quest.subQuestType, questProgress.currentAmount, questProgress.quest.neededAmountX);
                        }
                        else
                        {
                                descriptionLabel.text = L.Format(LocaKeys.QUESTS_info_new_task);
                        }

                        if (state == State.Waiting)
                        {
                                // TimeSpan's four-argument constructor takes days, hours, minutes
                                // and seconds, so a cooldown of 4 gives a total span of 4 hours.
                                var timespan = new TimeSpan(0, _config.GetCooldown(questProgress.difficulty), 0, 0);
                                countdownTimer.Setup(_queries.GetRemainingWaitTime(questProgress), _timerServiceEngine, timespan);
                        }
                        else if (state == State.Active)
                        {
                                // The bar starts at lastSeenAmount. AppendOpenSequenceAnimations
                                // can then animate it on to currentAmount.
                                progressBar.SetProgress(questProgress.lastSeenAmount, questProgress.quest.neededAmountX);
                        }

                        QuestDescriptionConfigEntry questDescriptionConfigEntry = questDescriptionConfig.GetConfigForQuestSubtype(questProgress.quest.GetQuestType(), questProgress.quest.subQuestType);
                        icon.sprite = questDescriptionConfigEntry.iconSprite;
                }

                /// <summary>
                /// Call after ShowQuestData. The bar is animated only when a sequence is given, the
                /// quest is Active and the amount has changed since it was last seen. For example,
                /// with lastSeenAmount 3 and currentAmount 5, the bar is set to 3 and then animates
                /// to 5 inside openSequence.
                /// </summary>
                public void AppendOpenSequenceAnimations(Sequence openSequence)
                {
                        State state = GetQuestState(_questProgress);
                        if (openSequence != null && state == State.Active && _questProgress.currentAmount != _questProgress.lastSeenAmount)
                        {
                                progressBar.AnimateTo(_questProgress.currentAmount, openSequence);
                        }
                }
                /// <summary>
                /// Any running skip sequence is killed with completion first, so it jumps to its
                /// end state before the new one starts. The new sequence squashes the group to 0.95
                /// by 0.6 over 0.2 seconds and shows the tooltip at time 0. It fades the group out
                /// from 0.1 seconds, finishing at 0.3 seconds.
                /// </summary>
                private void ShowSkipTooltipAnimation()
                {

                        if (_skipTooltipSequence != null)
                        {
                                _skipTooltipSequence.Kill(true);
                        }
                        _skipTooltipSequence = TweenFactory
                        .UISequence()
                        .Insert(0, allStatesElements.transform
                                    .DOScaleX(0.95f, 0.2f))
                        .Insert(0, allStatesElements.transform
                                    .DOScaleY(0.6f, 0.2f).SetEase(Ease.InBack))
                        .InsertCallback(0, () =>
                        {
                                confirmPanelTooltip.ShowTooltipAnimation();
                        })
                        .Insert(0.1f, allStatesElements.DOFade(0, 0.2f));
                }

                /// <summary>
                /// Used by both the cancel button and the confirm button. It fades the group back
                /// in, restores scale 1 on both axes and closes the confirmation tooltip, all
                /// starting at time 0.
                /// </summary>
                private void ShowSkipCancelTooltipAnimation()
                {
                        _skipTooltipSequence = TweenFactory
                        .UISequence()
                        .Insert(0, allStatesElements.DOFade(1, 0.2f))
                        .Insert(0, allStatesElements.transform.DOScaleX(1, 0.2f))
                        .Insert(0, allStatesElements.transform
                                    .DOScaleY(1f, 0.2f).SetEase(Ease.OutBack))
                        .InsertCallback(0, () =>
                        {
                                confirmPanelTooltip.CloseTooltipAnimation();
                        });
                }
        }
}
