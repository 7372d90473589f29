/*
 * Runs the ad-funded prize wheel dialog, where watching a video ad earns a spin ticket and
 * spinning grants a segment reward plus progress toward a jackpot. Setup happens once after
 * injection, and from then on every frame derives one UI state from flags and user data, then
 * shows or hides the video button, cooldown timer, lock message, wheel lights and trader speech to
 * match. Watching a video and spinning run as coroutines that set flags read by that per-frame
 * check. A spin runs in a fixed order: pick the result, animate the wheel, show the reward
 * dialogs, then update the tooltip and the tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AdWheelDialogRoot : AnimatedModalSceneRoot
    {
        #region DI Fields

        [Inject] protected UserDataModel            _userData;
        [Inject] protected CommandFactory           _commandFactory;
        [Inject] protected IVideoAdsService         _videoAdsService;
        [Inject] protected ConfigService            _configService;
        [Inject] protected IAudioEngine             _audioEngine;
        [Inject] protected IReachabilityService     _reachabilityService;
        [Inject] protected FeatureFlags             _featureFlags;
        [Inject] protected ITimedEventsService      _timedEventsService;
        [Inject] protected IDateTimeService         _dateTimeService;

        #endregion

        #region Scene References

        public Button                           closeButton;
        public Button                           resetButton;
        public Button                           freeSpinButton;
        public Button                           watchVideoButton;
        public Image                            lockedDarkOverlayTop;
        public Image                            lockedDarkOverlayBottom;
        public TextMeshProUGUI                  lockedDarkOverlayMessage;
        public AdWheelVideoButtonBehaviour      videoButtonBehaviour;
        public WheelCooldownTimerBehaviour      cooldownTimerBehaviour;
        public WheelDialogSpinPanel             spinPanel;
        public AdWheelDialogJackpotPanel        jackpotPanel;
        public SpinningWheelButtonArrowBehaviour spinButtonArrow;
        public Image                            trader;
        public TextMeshProUGUI                  traderLabel;
        public RectTransform                    traderSpeechBubble;
        public Transform                        wheelPanel;
        public Transform                        leftRope;
        public Transform                        rightRope;
        public CanvasGroup                      traderCanvas;
        public AdWheelJackpotTooltipBehaviour   jackpotTooltip;
        public Transform                        doubleRewardWheelMiddleBanner;
        public Transform                        doubleRewardWheelBottomBanner;
        public Graphic                          doubleRewardRays;
        public Graphic                          doubleRewardGlow1;
        public Graphic                          doubleRewardGlow2;
        public Transform                        doubleRewardWheelShineContainer;
        public Transform                        watchButtonGlowEffect;

        #endregion

        /// <summary>
        /// Segment list built once from the ad wheel config; a spin result's index points into this
        /// list, both for the wheel animation and for the reward shown.
        /// </summary>
        private List<WheelSegmentData>          _wheelRewardList;
        /// <summary>
        /// Starts as None so the first frame's state always differs from it and the full set of
        /// visuals is applied once.
        /// </summary>
        private UIState                         _currentUIState             = UIState.None;
        private bool                            _isWatchingAVideo;
        private bool                            _isWheelSpinning;
        private Sequence                        _currentTraderAnimation;
        /// <summary>
        /// True while a double ad wheel timed event is running. It changes the intro animation, the
        /// reward dialogs and the trader's text.
        /// </summary>
        private bool                            _isDoubleRewardActive;
        /// <summary>
        /// Set in OnPostConstruct and cleared at the end of the open sequence. While it is set, the
        /// UI state is held in DoubleRewardAnimation, which lights the wheel but keeps it locked.
        /// </summary>
        private bool                            _isDoubleRewardAnimationPlaying;
        private bool                            _setupComplete              = false;
        private bool                            _isShowingTutorial;

        /// <summary>
        /// -1 differs from any non-negative jackpot count, so the first call to
        /// UpdateAndShowChangedJackpotTooltip always fills and shows the tooltip.
        /// </summary>
        private int                             _currentJackpotsWonCounter  = -1;
        /// <summary>
        /// Queue of forced result indexes, consumed from the front, one per spin. When it is empty,
        /// the spin command gets -1.
        /// </summary>
        private readonly List<int>              _predeterminedSpinIndexes   = new List<int>();

        #region Lifecycle

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // setup double wheel reward before everything else
            TimedEvent activeSmallEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, _dateTimeService.Now(DateTimeType.Server));
            // Only the event active on the small parallel track at server time is checked, and
            // only its type decides the double reward mode.
            _isDoubleRewardActive = (activeSmallEvent != null && activeSmallEvent.Type == TimedEventConstants.Type.DoubleAdWheel);
            if (_isDoubleRewardActive)
            {
                _isDoubleRewardAnimationPlaying = true;
                // Each loop scales the glow from 0.9 to its size over 2s. Over the same time it
                // fades in from 0 in 1s and back out in 1s, because the yoyo runs twice, and then
                // it repeats forever.
                TweenFactory.UISequence()
                            .Append(TweenFactory.UISequence()
                                .Join(doubleRewardGlow1.transform.DOScale(0.9f, 2.0f).From())
                                .Join(doubleRewardGlow1.DOFade(0.0f, 1.0f).From().SetLoops(2, LoopType.Yoyo))
                            ).SetLoops(-1);

                doubleRewardGlow2.gameObject.SetActive(false);
                // The second glow starts 1s later, half a cycle behind the first, so the two
                // pulses alternate.
                TweenFactory.UISequence().InsertCallback(1.0f, delegate
                {
                    doubleRewardGlow2.gameObject.SetActive(true);

                    TweenFactory.UISequence()
                                .Append(TweenFactory.UISequence()
                                    .Join(doubleRewardGlow2.transform.DOScale(0.9f, 2.0f).From())
                                    .Join(doubleRewardGlow2.DOFade(0.0f, 1.0f).From().SetLoops(2, LoopType.Yoyo))
                                ).SetLoops(-1);
                });
            }
            else
            {
                doubleRewardWheelMiddleBanner.gameObject.SetActive(false);
                doubleRewardWheelBottomBanner.gameObject.SetActive(false);
                doubleRewardRays.gameObject.SetActive(false);
                doubleRewardGlow1.gameObject.SetActive(false);
                doubleRewardGlow2.gameObject.SetActive(false);
            }

            // hide trader mascot reward message
            trader.color         = new Color(1,1,1,0);
            // A zero scale hides the bubble. SetTraderMessage later tweens it up to 1 when the
            // trader speaks.
            traderSpeechBubble.localScale = Vector3.zero;

            // hide debug buttons
            resetButton.gameObject.SetActive(false);
            freeSpinButton.gameObject.SetActive(false);

            // The segment list must exist before spinPanel.Setup and before any spin, because
            // SpinRoutine and ShowAdWheelRewards index into it.
            _wheelRewardList = _commandFactory.Get<WheelCalculateSegmentDataListCommand>().Execute(_configService.GetConfig<AdWheelConfig>());
            spinPanel.Setup(_wheelRewardList);
            spinPanel.requestSpinSignal.AddListener(HandleRequestSpin);
            watchVideoButton.AddClickListener(HandleWatchVideoButton);

            // The jackpot bar starts at the stored counter. SpinRoutine later animates it to each
            // spin's new level.
            jackpotPanel.SetJackpotLevel(_userData.GetInventory().GetAdWheelInventory().GetJackpotBarCounter());

            bool isJackpotTooltipFeatureEnabled = _featureFlags.adWheelJackpotTooltip;
            jackpotTooltip.gameObject.SetActive(isJackpotTooltipFeatureEnabled);
            if (isJackpotTooltipFeatureEnabled)
            {
                jackpotTooltip.Configure();
                // In double reward mode the tooltip is deferred until the intro animation in the
                // open sequence has finished.
                if (!_isDoubleRewardActive)
                {
                    UpdateAndShowChangedJackpotTooltip();
                }
            }

            // initialize video button and start request immediately
            videoButtonBehaviour.Setup(_videoAdsService);
            cooldownTimerBehaviour.Setup(_userData.GetInventory().GetAdWheelInventory(), _dateTimeService);
            // When the cooldown timer runs out, a new video ad is requested so the button can be
            // ready when the state switches to ReadyToWatch.
            cooldownTimerBehaviour.timerWentInactiveSignal.AddListener(HandleTimerWentInactive);

            RequestVideoAd();

            closeButton.AddClickListener(HandleCloseButtonClicked);

            //tutorial 1 + 2
            IUserProgressReadonly userProgress = _userData.GetProgress();
            // The glow marks the step between the two tutorials: the first spin tutorial is done
            // but the second isn't yet. PostSpinTutorial turns it on and off at the same two
            // points.
            if (userProgress.IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_1) && !userProgress.IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_2))
            {
                watchButtonGlowEffect.gameObject.SetActive(true);
            }
            else
            {
                watchButtonGlowEffect.gameObject.SetActive(false);
            }

			// From here Update starts validating the UI state, so no state is derived before the
			// wheel, listeners and behaviours are set up.
			_setupComplete = true;
        }
        
        /// <summary>
        /// Runs every frame and re-derives the state. UpdateUIState only changes visuals when the
        /// result differs from the last frame.
        /// </summary>
        private void Update()
        {
            if (_setupComplete)
            {
                ValidateUIState();
            }
        }

        #endregion

        #region Dialog Animations

        protected override Sequence CreateOpenSequence()
        {
            // The From tweens start at the given values and move to the layout's current ones. The
            // dialog fades in and drops 500 units into place, the wheel and jackpot panel bounce
            // in from 300 units above their spots, the ropes stretch from 0.6 scale, and the
            // trader rises in after 0.2s.
            Sequence openSequence = TweenFactory.UISequence()
                                              .SetRecyclable(true)
                                              .SetAutoKill()
                                              .Insert(0, canvasGroup.DOFade(0, 0.3f).From())
                                              .Insert(0, canvasGroup.transform.DOLocalMoveY(500, 0.3f).From().SetEase(Ease.OutBack))
                                              .InsertCallback(0, delegate
                {
                    AudioEngine.Instance.PlaySFX(Sounds.AdWheel.DIALOG_OPEN);
                })
                                              .Insert(0, wheelPanel.DOLocalMoveY(300, 0.6f).From(true).SetEase(Ease.OutElastic, 1.7f, 0.3f))
                                              .Insert(0, jackpotPanel.transform.DOLocalMoveY(300, 0.6f).From(true).SetEase(Ease.OutElastic, 1.7f, 0.3f))
                                              .Insert(0, leftRope.DOScaleY(0.6f, 0.6f).From().SetEase(Ease.OutElastic, 1.7f, 0.3f))
                                              .Insert(0, rightRope.DOScaleY(0.6f, 0.6f).From().SetEase(Ease.OutElastic, 1.7f, 0.3f))
                                              .Insert(0.2f, traderCanvas.DOFade(0, 0.3f).From())
                                              .Insert(0.2f, traderCanvas.transform.DOLocalMoveY(-200, 0.3f).From(true));
            if (_isDoubleRewardActive)
            {
                // The intro is appended, so it starts only after every inserted tween above has
                // ended.
                openSequence.Append(CreateDoubleRewardIntroSequence());
                openSequence.AppendCallback(delegate
                {
                    // Clearing this ends the DoubleRewardAnimation state, so from the next frame
                    // the wheel can unlock or the video button can appear.
                    _isDoubleRewardAnimationPlaying = false;
                    if (_featureFlags.adWheelJackpotTooltip)
                    {
                        UpdateAndShowChangedJackpotTooltip();
                    }
                });
            }
            
            return openSequence;
        }

        protected override Sequence CreateSuspendSequence()
        {
            // The dialog shrinks to 0.95 and stops taking input at once, so a dialog shown on top
            // is the only one that can be used.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill()
                .Insert(0, canvasGroup.transform.DOScale(0.95f, 0.2f))
                .InsertCallback(0, delegate
                {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                });
        }

        protected override Sequence CreateResumeSequence()
        {
            // Input comes back at 0.3s, after the 0.2s scale back to full size has ended.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill()
                .Insert(0, canvasGroup.transform.DOScale(1.0f, 0.2f))
                .InsertCallback(0.3f, delegate
                {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                });
        }

        private Tween CreateDoubleRewardIntroSequence()
        {
            // The banner and shine pop in at once, the wheel's double reward display starts at
            // 0.5s, and at 2.0s the middle banner shrinks away while the bottom banner grows in
            // from zero.
            return TweenFactory.UISequence()
                .InsertCallback(0, delegate
                {
                    _audioEngine.PlaySFX(Sounds.UI.REWARD_HIGHLIGHT);
                })
                .Insert(0, doubleRewardWheelMiddleBanner.DOScale(0, 0.3f).From().SetEase(Ease.OutBack))
                .Insert(0, doubleRewardWheelShineContainer.DOScale(0, 0.3f).From())
                .Insert(0.5f, spinPanel.CreateShowDoubleRewardsSequence())
                .Insert(2.0f, doubleRewardWheelMiddleBanner.DOScale(0, 0.15f))
                .Insert(2.0f, doubleRewardWheelBottomBanner.DOScale(0, 0.15f).From());
        }

        #endregion Dialog Animations

        #region VideoButton Setup

        /// <summary>
        /// Fires when the cooldown timer goes inactive.
        /// </summary>
        private void HandleTimerWentInactive()
        {
            RequestVideoAd();
        }

        private void RequestVideoAd()
        {
            // Runs when the dialog opens and each time a cooldown ends.
            _commandFactory.Get<RefreshVideoAdsCommand>().Execute();
        }

        private void HandleWatchVideoButton()
        {
            _audioEngine.PlaySFX(Sounds.AdWheel.BUTTON_WATCH);
            // Runs as a coroutine so the dialog can stay in the WatchingAds state until the ad
            // command finishes.
            StartCoroutine(WatchVideoRoutine());
        }
        
        #endregion VideoButton Setup

        #region Watch Ad and Wheel Logic

        // Configuration and activation. (after constructor)
        public void Configure(List<int> predeterminedSpinIndexes)
        {
            // Replaces any earlier queue rather than adding to it. The list passed in must not be
            // null, because AddRange throws on null.
            _predeterminedSpinIndexes.Clear();
            _predeterminedSpinIndexes.AddRange(predeterminedSpinIndexes);
        }

        private IEnumerator WatchVideoRoutine()
        {
            // While this is set, ValidateUIState reports WatchingAds, which puts the video button
            // into forced waiting mode and hides the trader.
            _isWatchingAVideo = true;
            yield return _commandFactory.Get<AdWheelShowVideoCommand>().ExecuteAsync();
            _isWatchingAVideo = false;
        }

        private void HandleRequestSpin()
        {
            StartCoroutine(SpinRoutine());
        }
        
        private IEnumerator SpinRoutine()
        {
            string breadcrumb = "Ad wheel spin";
            SBDebug.AddBreadcrumb(breadcrumb);
            // Input stays blocked from here until the flash animation ends. The token must be
            // passed back to UnlockInput.
            BlockInputToken lockInputToken = _blockInputEngine.LockInput(breadcrumb);
            
            if (_featureFlags.adWheelJackpotTooltip)
            {
                jackpotTooltip.ForceCloseTooltip();
            }

            // Keeps the state at IsSpinning for the whole routine, including the reward dialogs,
            // even if the ticket is used up on the way.
            _isWheelSpinning = true;

            // Frozen so the resource labels don't show the new amounts before the reward flight
            // animation reaches them.
            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();

            int predeterminedSpinIndex = -1;
            if (_predeterminedSpinIndexes.Count > 0)
            {
                predeterminedSpinIndex = _predeterminedSpinIndexes[0];
                _predeterminedSpinIndexes.RemoveAt(0);
            }
            
            // The command decides the result and returns the new jackpot level, the segment index
            // and, when a jackpot is won, its rewards. The wheel then only animates to this known
            // index.
            WheelSpinResult spinResult = _commandFactory.Get<AdWheelSpinCommand>().Execute(_wheelRewardList, predeterminedSpinIndex, _isDoubleRewardActive);
            jackpotPanel.AnimateToJackpotLevel(spinResult.jackpotLevel);

            // Waits for the wheel to stop on the chosen index, pauses one real-time second, then
            // flashes the winning segment.
            yield return spinPanel.SpinToIndex(spinResult.index);
            
            yield return new WaitForSecondsRealtime(1.0f);
            
            _audioEngine.PlaySFX(Sounds.UI.REWARD_HIGHLIGHT);   
            yield return spinPanel.PlayFlashWheelEntryAnimation(spinResult.index);
            
            // Unlocked before the reward dialog opens, so that modal can take input while the
            // wheel's own input stays blocked by the state.
            _blockInputEngine.UnlockInput(lockInputToken);
            
            yield return StartCoroutine(ShowAdWheelRewards(_wheelRewardList[spinResult.index])); 

            
            if (spinResult.jackpotRewards != null)
            {
                // The bar is reset to empty before the jackpot dialog, because a non-null reward
                // list means the jackpot was won on this spin.
                jackpotPanel.SetJackpotLevel(0);
                yield return StartCoroutine(ShowAdWheelJackpotRewards(spinResult.jackpotRewards)); 
            }
                 
            // unfreeze resource bar AFTER showing a potential jackpot reward flight animation because it is bound to the target display
            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();

            _isWheelSpinning = false;
            // Runs after every spin that reaches this point, whether or not a jackpot was won.
            _commandFactory.Get<CompleteRepeatableMissionCommand>().Execute(MissionConfig.MissionType.SpinAdWheel);
            
            if (_featureFlags.adWheelJackpotTooltip)
            {
                // Refreshes the tooltip only if the spin changed the jackpots-won count.
                UpdateAndShowChangedJackpotTooltip();
            }

            if (_featureFlags.adWheelFreeSpinTutorial)
            {
                yield return PostSpinTutorial();
            }
        }

        /// <summary>
        /// On the first spin it completes tutorial 1, shows the bunny speech and lights the watch
        /// button to point to the next ad. On the next spin it completes tutorial 2 and turns the
        /// glow off. After that nothing happens.
        /// </summary>
        private IEnumerator PostSpinTutorial()
        {
            IUserProgressReadonly progress = _userData.GetProgress();
            if (!progress.IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_1))
            {
                // Set before the speech so ValidateUIState switches to ShowingTutorial, which
                // overrides the other states while the bunny speaks.
                _isShowingTutorial = true;
                _userData.ModifyProgress(new CompleteTutorialTransaction(Tutorials.AD_WHEEL_SPIN_1));
                yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Bunny,
                    L.Format(LocaKeys.TUTORIAL_wheel),
                    new TutorialCharacter.Data());

                _isShowingTutorial = false;
                watchButtonGlowEffect.gameObject.SetActive(true);
            }
            else if (!progress.IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_2))
            {
                _userData.ModifyProgress(new CompleteTutorialTransaction(Tutorials.AD_WHEEL_SPIN_2));
                watchButtonGlowEffect.gameObject.SetActive(false);
            }
        }

        #endregion

        #region Reward Flights

        private IEnumerator ShowAdWheelRewards(WheelSegmentData wheelRewardData)
        {
            // The coroutine waits until the reward dialog is dismissed. The double reward flag is
            // passed on so the dialog can show the doubled amounts.
            yield return _commandFactory.Get<ShowModalDialogCommand<WheelRewardsDialogRoot>>()
                                         .ExecuteAsync(root => root.Configure(wheelRewardData, _isDoubleRewardActive));
        }

        private IEnumerator ShowAdWheelJackpotRewards(List<RewardItemConfig> adWheelRewardsData)
        {
            yield return _commandFactory.Get<ShowModalDialogCommand<AdWheelJackpotRewardsDialogRoot>>()
                .ExecuteAsync(root => root.Configure(adWheelRewardsData, _isDoubleRewardActive));
        }

        /// <summary>
        /// Only acts when the stored jackpots-won count has changed. The count cycles through the
        /// jackpot config entries: with 5 jackpots won and 3 entries, 5 % 3 gives index 2.
        /// </summary>
        private void UpdateAndShowChangedJackpotTooltip()
        {
            int jackpotsWonCounter = _userData.GetInventory().GetAdWheelInventory().GetJackpotsWonCounter();
            if (_currentJackpotsWonCounter != jackpotsWonCounter)
            {
                _currentJackpotsWonCounter = jackpotsWonCounter;
                AdWheelConfig wheelConfig = _configService.GetConfig<AdWheelConfig>();
                int numberOfJackpotEntries = wheelConfig.jackpotConfig.ToList().Count;
                int activeJackpotIndex = _currentJackpotsWonCounter % numberOfJackpotEntries;
                List<RewardItemConfig> jackpotOfCurrentCycle =
                    _commandFactory.Get<AdWheelCalculateJackpotRewardListCommand>().Execute(activeJackpotIndex);
                
                jackpotTooltip.SetAndShowJackpot(jackpotOfCurrentCycle);
            }
        }

        #endregion

        #region Close Button

        private void HandleCloseButtonClicked()
        {
            Dismiss();
        }

        #endregion Close Button

        #region UI States

        private enum UIState
        {
            None,
            LockedForToday,
            WaitingForCooldown,
            ReadyToWatch,
            WatchingAds,
            SpinAvailable,
            IsSpinning,
            DoubleRewardAnimation,
            ShowingTutorial                     // overwrites all other UIStates
        }

        /// <summary>
        /// Order of precedence: tutorial, double reward intro, watching a video, spinning, holding
        /// a spin ticket, then a check that more ads can be watched today while online. That last
        /// check chooses between cooldown and ready, and if it fails the wheel is locked for today.
        /// </summary>
        private void ValidateUIState()
        {
            if (IsShowingTutorial())
            {
                UpdateUIState(UIState.ShowingTutorial);
            }
            else
            {
                if (IsInDoubleRewardsSequence())
                {
                    UpdateUIState(UIState.DoubleRewardAnimation);
                    return;
                }

                if (IsWatchingAVideo())
                {
                    UpdateUIState(UIState.WatchingAds);
                }
                else if (IsSpinning())
                {
                    UpdateUIState(UIState.IsSpinning);
                }
                else if (AdWheelQueries.HasASpinTicket(_userData))
                {
                    UpdateUIState(UIState.SpinAvailable);
                }
                else if (AdWheelQueries.CanWatchMoreAdsTodayAndOnline(_userData, _configService, _videoAdsService, _reachabilityService))
                {
                    DateTime now = _dateTimeService.Now(DateTimeType.Utc);
                    if (AdWheelQueries.IsCooldownActive(_userData, now))
                    {
                        UpdateUIState(UIState.WaitingForCooldown);
                    }
                    else
                    {
                        UpdateUIState(UIState.ReadyToWatch);
                    }
                }
                else
                {
                    UpdateUIState(UIState.LockedForToday);
                }
            }
        }

        private bool IsInDoubleRewardsSequence()
        {
            return _isDoubleRewardActive && _isDoubleRewardAnimationPlaying;
        }

        private bool IsWatchingAVideo()
        {
            return _isWatchingAVideo;
        }

        private bool IsSpinning()
        {
            return _isWheelSpinning;
        }

        private bool IsShowingTutorial()
        {
            return _isShowingTutorial;
        }

        // only validated once per frame so it doesn't matter that these call each other
        // disables the video button and cooldown timer, when one of them is enabled (they can't timeout forever)
        private void UpdateUIState(UIState uiState)
        {
            if (_currentUIState != uiState)
            {
                _currentUIState = uiState;
                // Every derived flag is written on each change, so each element ends up matching
                // the new state no matter which state came before.
                SetWheelLightedUp(uiState == UIState.SpinAvailable || uiState == UIState.IsSpinning || uiState == UIState.DoubleRewardAnimation);
                SetWheelUnlocked(uiState == UIState.SpinAvailable || uiState == UIState.IsSpinning);
                SetVideoClapEnabled(uiState == UIState.ReadyToWatch);
                SetLockedMessageEnabled(uiState == UIState.LockedForToday);
                SetCooldownTimerEnabled(uiState == UIState.WaitingForCooldown);
                videoButtonBehaviour.SetForcedWaitingMode(uiState == UIState.WatchingAds);
                spinButtonArrow.SetArrowVisible(uiState == UIState.SpinAvailable);

                switch (uiState)
                {
                    case UIState.LockedForToday:
                    case UIState.WaitingForCooldown:
                        // Locked and cooldown share the same come-back-later sound and text.
                        _audioEngine.PlaySFX(Sounds.AdWheel.TRADER_COME_BACK_LATER);
                        SetTraderMessage(true, L.Format(LocaKeys.WHEEL_crocodile_come_back));
                        break;
                    case UIState.ReadyToWatch:
                        _audioEngine.PlaySFX(Sounds.AdWheel.TRADER_WATCH_VIDEO);
                        // During a double reward event the trader shows the event's video text
                        // instead of the usual wheel speech.
                        string message = _isDoubleRewardActive ? LocaKeys.EVENT_small_event_video_bunny_text : LocaKeys.WHEEL_crocodile_speech;
                        SetTraderMessage(true, L.Format(message));
                        break;
                    default:
                        SetTraderMessage(false, string.Empty);
                        break;
                }
            }
        }

        private void SetCooldownTimerEnabled(bool isEnabled)
        {
            cooldownTimerBehaviour.gameObject.SetActive(isEnabled);
        }

        private void SetWheelLightedUp(bool isLightedUp)
        {
            // Stops any fade still running, so a quick change of state can't leave an older fade
            // fighting the new target. 0 alpha means lit and 0.6 means dimmed.
            lockedDarkOverlayTop.DOKill();
            lockedDarkOverlayBottom.DOKill();
            TweenFactory.UISequence()
                .Join(lockedDarkOverlayTop.DOFade(isLightedUp ? 0.0f : 0.6f, 0.3f))
                .Join(lockedDarkOverlayBottom.DOFade(isLightedUp ? 0.0f : 0.6f, 0.3f));
            
        }

        private void SetWheelUnlocked(bool isUnlocked)
        {
            spinPanel.SetWheelUnlocked(isUnlocked);
        }

        private void SetVideoClapEnabled(bool isEnabled)
        {
            videoButtonBehaviour.gameObject.SetActive(isEnabled);
        }

        private void SetLockedMessageEnabled(bool isEnabled)
        {
            lockedDarkOverlayMessage.gameObject.SetActive(isEnabled);
        }

        private void SetTraderMessage(bool isEnabled, string text)
        {
            if (_currentTraderAnimation != null)
            {
                // Kill(true) completes the running animation, snapping it to its end values before
                // the next one starts from there.
                _currentTraderAnimation.Kill(true);
            }

            if (isEnabled)
            {
                traderLabel.text = text;
                
                // Showing runs front to back: the trader moves up and fades in, then the bubble
                // grows, then the text fades in.
                _currentTraderAnimation = TweenFactory.UISequence()
                    .Insert(0, trader.transform.DOLocalMoveY(0, 0.1f))
                    .Insert(0, trader.DOFade(1, 0.1f))
                    .Insert(0.1f, traderSpeechBubble.DOScale(1, 0.1f))
                    .Insert(0.2f, DOTween.To(()=> traderLabel.alpha, a => traderLabel.alpha= a, 1, 0.1f));
            }
            else
            {
                // Hiding runs in reverse: the text fades first, then the bubble shrinks and the
                // trader fades and sinks 200 units.
                _currentTraderAnimation = TweenFactory.UISequence()
                    .Insert(0.2f, trader.transform.DOLocalMoveY(-200, 0.3f))
                    .Insert(0.1f, trader.DOFade(0, 0.3f))
                    .Insert(0.1f, traderSpeechBubble.DOScale(0, 0.1f))
                    .Insert(0, DOTween.To(()=> traderLabel.alpha, a => traderLabel.alpha= a, 0, 0.1f));                
            }
        }
        
        #endregion UI States
        
        #region Debug FeatureFlag (CI_)
        /// <summary>
        /// With Conditional, calls to these methods are compiled away unless the SPIRIT_BUBBLES_CI
        /// symbol is defined, so the reset and free spin buttons stay hidden from OnPostConstruct
        /// in other builds.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_RegisterDebugButtons()
        {
            resetButton.gameObject.SetActive(true);
            resetButton.AddClickListener(()=>CI_HandleResetButton());
            
            freeSpinButton.gameObject.SetActive(true);
            freeSpinButton.AddClickListener(()=>CI_HandleFreeSpinCheat());
        }
        
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_HandleResetButton()
        {
            // Resets the ad wheel inventory through a transaction that is given the date-time
            // service.
            _userData.ModifyInventory(new CI_AdWheelResetTransaction(_dateTimeService));
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_HandleFreeSpinCheat()
        {
            // Grants a free spin through an inventory transaction. The next ValidateUIState then
            // sees the spin ticket and moves to SpinAvailable.
            _userData.ModifyInventory(new CI_AdWheelFreeSpinTransaction());
        }

        #endregion
    }
}
