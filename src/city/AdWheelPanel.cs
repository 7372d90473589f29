/*
 * Runs a reward-wheel panel. OnPostConstruct wires the injected services, child behaviours and
 * signals, then sets _setupComplete so that Update starts working out a UIState every frame.
 * Watching a video and spinning run as coroutines that only raise flags, and ValidateUIState reads
 * those flags, so the buttons, overlays and trader message follow along without direct calls. A
 * spin takes its result from AdWheelSpinCommand, animates the wheel to that segment and shows the
 * reward dialogs. It then advances tutorial progress and may dispatch OnSwitchWheelRequest. While
 * a DoubleAdWheel timed event is active, glow loops and an intro sequence are added, and the flag
 * is passed to the spin command and to both reward dialogs.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class AdWheelPanel : MonoBehaviour
	{
		/// <summary>
		/// ValidateUIState decides precedence, not the order of these members. It never yields
		/// None, so None only serves as the initial value and as a reset value that forces the next
		/// transition to reapply every visual.
		/// </summary>
		enum UIState
		{
			None,
			LockedForToday,
			WaitingForCooldown,
			ReadyToWatch,
			WatchingAds,
			SpinAvailable,
			IsSpinning,
			DoubleRewardAnimation,
			ShowingTutorial
		}

		[Inject]
		protected UserDataModel _userData;

		[Inject]
		protected CommandFactory _commandFactory;

		[Inject]
		protected IVideoAdsService _videoAdsService;

		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected IAudioEngine _audioEngine;

		[Inject]
		protected IReachabilityService _reachabilityService;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected ITimedEventsService _timedEventsService;

		[Inject]
		protected IDateTimeService _dateTimeService;

		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		public Button closeButton;
		public Button resetButton;
		public Button freeSpinButton;
		public Button watchVideoButton;
		
		public Signal OnCloseButtonSignal = new Signal();

		public Signal OnSwitchWheelRequest = new Signal();

		public Image lockedDarkOverlayTop;
		public Image lockedDarkOverlayBottom;
		public TextMeshProUGUI lockedDarkOverlayMessage;
		public AdWheelVideoButtonBehaviour videoButtonBehaviour;
		public WheelCooldownTimerBehaviour cooldownTimerBehaviour;
		public WheelDialogSpinPanel spinPanel;
		public AdWheelDialogJackpotPanel jackpotPanel;
		public SpinningWheelButtonArrowBehaviour spinButtonArrow;

		public Transform wheelPanel;
		public Transform leftRope;
		public Transform rightRope;
		
		public Transform doubleRewardWheelMiddleBanner;
		public Transform doubleRewardWheelBottomBanner;
		public Graphic doubleRewardRays;
		public Graphic doubleRewardGlow1;
		public Graphic doubleRewardGlow2;
		public Transform doubleRewardWheelShineContainer;
		public Transform watchButtonGlowEffect;

		public TraderBehaviour traderBehaviour;

		List<WheelSegmentData> _wheelRewardList;
		/// <summary>
		/// Holds the last state that was applied. UpdateUIState compares against it, so sounds,
		/// fades and trader messages fire only on transitions and not every frame.
		/// </summary>
		UIState _currentUIState;

		bool _isWatchingAVideo;
		bool _isWheelSpinning = false;
		bool _isDoubleRewardActive = false;
		/// <summary>
		/// Becomes true when the intro sequence is built, not when it starts playing. The
		/// sequence's final callback clears it, and ValidateUIState shows DoubleRewardAnimation in
		/// between.
		/// </summary>
		bool _isDoubleRewardAnimationPlaying = false;
		/// <summary>
		/// Until OnPostConstruct finishes, Update skips state validation, because the queries
		/// depend on the injected services and child setup.
		/// </summary>
		bool _setupComplete = false;
		bool _isShowingTutorial = false;

		/// <summary>
		/// This is a FIFO queue that SpinRoutine consumes one entry per spin. When the queue is
		/// empty, the spin command receives -1.
		/// </summary>
		readonly List<int> _predeterminedSpinIndexes = new List<int>();

		public void OnPostConstruct()
		{
			// Reads the event active on the Small track at server time. Double rewards apply only
			// if that event's type is DoubleAdWheel. The flag is assigned only here, so it keeps
			// this value for as long as the panel lives.
			TimedEvent smallTimedEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, _dateTimeService.Now(DateTimeType.Server));
			_isDoubleRewardActive = smallTimedEvent != null && smallTimedEvent.Type == TimedEventConstants.Type.DoubleAdWheel; 

			doubleRewardWheelMiddleBanner.gameObject.SetActive(false);
			if (_isDoubleRewardActive)
			{
				// Glow1 loops forever. Each 2 s cycle scales it up from 0.9 to its authored scale
				// while its alpha goes from 0 to the authored value and back to 0, one second each
				// way through a yoyo of 2 loops.
				TweenFactory.UISequence()
					.Append(TweenFactory.UISequence()
						.Join(doubleRewardGlow1.transform.DOScale(0.9f, 2f).From())
						.Join(doubleRewardGlow1.DOFade(0f, 1f).From().SetLoops(2, LoopType.Yoyo)))
					.SetLoops(-1);


				// Glow2 stays hidden and starts the same loop after 1 s, so the two glows pulse
				// half a cycle apart.
				doubleRewardGlow2.gameObject.SetActive(false);
				TweenFactory.UISequence()
					.InsertCallback(1f, () =>
					{
						doubleRewardGlow2.gameObject.SetActive(true);
						TweenFactory.UISequence()
							.Append(TweenFactory.UISequence()
								.Join(doubleRewardGlow2.transform.DOScale(0.9f, 2f).From())
								.Join(doubleRewardGlow2.DOFade(0f, 1f).From().SetLoops(2, LoopType.Yoyo)))
							.SetLoops(-1);
					});
			}
			else
			{
				doubleRewardGlow1.gameObject.SetActive( false );
				doubleRewardGlow2.gameObject.SetActive( false );
				doubleRewardWheelBottomBanner.gameObject.SetActive(false);
				doubleRewardRays.gameObject.SetActive(false);
			}
			
			resetButton.gameObject.SetActive(false);
			freeSpinButton.gameObject.SetActive(false);
			
			// Builds the segment list from AdWheelConfig and hands the same list to spinPanel.
			// SpinRoutine later indexes this list with spinResult.index, so the wheel and the
			// rewards share one index space.
			_wheelRewardList = _commandFactory.Get<WheelCalculateSegmentDataListCommand>().Execute(
				_configService.GetConfig<AdWheelConfig>()
			);

			spinPanel.Setup(_wheelRewardList);
			spinPanel.requestSpinSignal.AddListener(HandleRequestSpin);

			watchVideoButton.AddClickListener(HandleWatchVideoButton);

			jackpotPanel.SetJackpotLevel(_userData.GetInventory().GetAdWheelInventory().GetJackpotBarCounter());

			videoButtonBehaviour.Setup(_videoAdsService);
			cooldownTimerBehaviour.Setup(_userData.GetInventory().GetAdWheelInventory(), _dateTimeService);
			// When the cooldown timer reports that it went inactive, a fresh video ad is
			// requested.
			cooldownTimerBehaviour.timerWentInactiveSignal.AddListener(HandleTimerWentInactive);
			RequestVideoAd();

			closeButton.AddClickListener( HandleCloseButtonClicked);

			IUserProgressReadonly progress = _userData.GetProgress();
			// The watch button glows only between the first and the second spin tutorial.
			// PostSpinTutorial switches the glow the same way.
			if (progress.IsTutorialCompleted( Tutorials.AD_WHEEL_SPIN_1 )
				&& !progress.IsTutorialCompleted( Tutorials.AD_WHEEL_SPIN_2 ))
			{
				watchButtonGlowEffect.gameObject.SetActive(true);
			}
			else
			{
				watchButtonGlowEffect.gameObject.SetActive( false );
			}	

			_setupComplete = true;
		}

		public void OnHandleSwitchToBackground()
		{
			// Resetting to None guarantees that the next Update sees a change and reapplies the
			// visuals, sounds and trader message, even if the derived state is unchanged.
			_currentUIState = UIState.None;
		}

		protected void Update()
		{
			if (_setupComplete)
			{
				ValidateUIState();
			}
		}

		public Sequence CreateOpenSequence()
		{
			// All four tweens start at 0 and run 0.6 s with an elastic ease. The panels drop in
			// from 300 units above their current local Y through the relative From, and the ropes
			// stretch from a Y scale of 0.6 to their authored scale.
			Sequence seq = TweenFactory.UISequence()
				.Insert(0, wheelPanel.DOLocalMoveY(300, 0.6f, false).From(true).SetEase(Ease.OutElastic, 1.7f, 0.3f))
				.Insert(0, jackpotPanel.transform.DOLocalMoveY(300, 0.6f, false).From(true).SetEase(Ease.OutElastic, 1.7f, 0.3f))
				.Insert(0, leftRope.DOScaleY(0.6f, 0.6f).From().SetEase(Ease.OutElastic, 1.7f, 0.3f))
				.Insert(0, rightRope.DOScaleY(0.6f, 0.6f).From().SetEase(Ease.OutElastic, 1.7f, 0.3f));

			if (_isDoubleRewardActive)
			{
				// The intro is appended, so it starts after the 0.6 s drop-in finishes.
				seq.Append(CreateDoubleRewardIntroSequence());
			}
			
			return seq;
		}

		Tween CreateDoubleRewardIntroSequence()
		{
			_isDoubleRewardAnimationPlaying = true;
			doubleRewardWheelMiddleBanner.gameObject.SetActive( true );
			// Timeline: at 0 s a sound plays and the middle banner and shine pop in over 0.3 s. At
			// 0.5 s the spin panel shows the doubled rewards. At 2 s the middle banner shrinks
			// away while the bottom banner grows in, and the flag clears once the sequence ends.
			return TweenFactory.UISequence()
				.InsertCallback(0f, () => { _audioEngine.PlaySFX(Sounds.UI.REWARD_HIGHLIGHT); })
				.Insert(0f, doubleRewardWheelMiddleBanner.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack))
				.Insert(0f, doubleRewardWheelShineContainer.DOScale(0f, 0.3f).From())
				.Insert(0.5f, spinPanel.CreateShowDoubleRewardsSequence())
				.Insert(2f, doubleRewardWheelMiddleBanner.DOScale(0f, 0.15f))
				.Insert(2f, doubleRewardWheelBottomBanner.DOScale(0f, 0.15f).From())
				.AppendCallback(() => { _isDoubleRewardAnimationPlaying = false; });
		}

		void HandleTimerWentInactive()
		{
			RequestVideoAd();
		}

		void RequestVideoAd()
		{
			_commandFactory.Get<RefreshVideoAdsCommand>().Execute();
		}

		void HandleWatchVideoButton()
		{
			_audioEngine.PlaySFX(Sounds.AdWheel.BUTTON_WATCH);

			StartCoroutine(WatchVideoRoutine());
		}

		public void Configure(List<int> predeterminedSpinIndexes)
		{
			_predeterminedSpinIndexes.Clear();
			_predeterminedSpinIndexes.AddRange(predeterminedSpinIndexes);
		}

		/// <summary>
		/// The flag stays true for the command's whole async run, so the state becomes WatchingAds
		/// and the video button stays in waiting mode.
		/// </summary>
		IEnumerator WatchVideoRoutine()
		{
			_isWatchingAVideo = true;
			yield return _commandFactory.Get<AdWheelShowVideoCommand>().ExecuteAsync();
			_isWatchingAVideo = false;
		}

		void HandleRequestSpin()
		{
			StartCoroutine(SpinRoutine());
		}

		IEnumerator SpinRoutine()
		{
			string breadcrumb = "Ad wheel spin";
			SBDebug.AddBreadcrumb(breadcrumb);
			// Input stays locked from the start of the spin through the flash animation. It is
			// released before the reward dialogs so the player can interact with them.
			BlockInputToken blockInputToken = _blockInputEngine.LockInput(breadcrumb);
			_isWheelSpinning = true;
			// Resource bar labels stay frozen until both reward dialogs have closed, and they are
			// unfrozen below.
			_commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();

			int predeterminedSpinIndex = -1;
			if (_predeterminedSpinIndexes.Count > 0)
			{
				predeterminedSpinIndex = _predeterminedSpinIndexes[0];
				_predeterminedSpinIndexes.RemoveAt(0);
			}
			// The outcome is decided here, before any animation runs. The wheel animation, the
			// jackpot bar and the reward dialog all use this one result.
			WheelSpinResult spinResult = _commandFactory.Get<AdWheelSpinCommand>().Execute(_wheelRewardList, predeterminedSpinIndex, _isDoubleRewardActive);

			jackpotPanel.AnimateToJackpotLevel(spinResult.jackpotLevel);

			yield return spinPanel.SpinToIndex(spinResult.index);

			yield return new WaitForSecondsRealtime(1f);

			_audioEngine.PlaySFX(Sounds.UI.REWARD_HIGHLIGHT);

			yield return spinPanel.PlayFlashWheelEntryAnimation(spinResult.index);
			_blockInputEngine.UnlockInput(blockInputToken);

			yield return StartCoroutine(ShowAdWheelRewards(_wheelRewardList[spinResult.index]));

			// A non-null jackpotRewards means the jackpot paid out. The bar is reset to 0 and the
			// extra dialog is shown after the normal reward.
			if (spinResult.jackpotRewards != null)
			{
				jackpotPanel.SetJackpotLevel(0);
				yield return StartCoroutine(ShowAdWheelJackpotRewards(spinResult.jackpotRewards));
			}

			_commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();
			// The flag is cleared before the tutorial. During the speech, the ShowingTutorial
			// state still takes precedence.
			_isWheelSpinning = false;
			_commandFactory.Get<CompleteRepeatableMissionCommand>().Execute(MissionConfig.MissionType.SpinAdWheel);

			yield return PostSpinTutorial();

			CheckForWheelSwitch();
		}

		IEnumerator PostSpinTutorial()
		{
			IUserProgressReadonly progress = _userData.GetProgress();
			// With the feature flag on, the first spin completes SPIN_1, shows the speech and
			// lights the watch glow. The next spin completes SPIN_2 and turns the glow off.
			if (_featureFlags.adWheelFreeSpinTutorial)
			{
				if( !progress.IsTutorialCompleted( Tutorials.AD_WHEEL_SPIN_1))
				{
					_isShowingTutorial = true;
					_userData.ModifyProgress( new CompleteTutorialTransaction(Tutorials.AD_WHEEL_SPIN_1));
					yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Bunny, L.Format(LocaKeys.TUTORIAL_wheel), new TutorialCharacter.Data(), true);
					_isShowingTutorial = false;
					watchButtonGlowEffect.gameObject.SetActive(true);
				}
				else if( !progress.IsTutorialCompleted( Tutorials.AD_WHEEL_SPIN_2))
				{
					_userData.ModifyProgress( new CompleteTutorialTransaction(Tutorials.AD_WHEEL_SPIN_2));
					watchButtonGlowEffect.gameObject.SetActive( false );
				}
			}

			// Runs whether or not the feature flag is set, so SPIN_1 gets marked complete even
			// when the tutorial is not shown.
			if (!progress.IsTutorialCompleted( Tutorials.AD_WHEEL_SPIN_1))
			{
				_userData.ModifyProgress( new CompleteTutorialTransaction(Tutorials.AD_WHEEL_SPIN_1));
			}
		}

		void CheckForWheelSwitch()
		{
			bool hasASpinTicket = AdWheelQueries.HasASpinTicket(_userData);

			DateTime now = _dateTimeService.Now(DateTimeType.Utc);
			bool isCooldownActive = AdWheelQueries.IsCooldownActive(_userData, now);

			// The switch is requested only when no spin ticket is left and the cooldown is
			// running.
			if (!hasASpinTicket)
			{
				if (isCooldownActive)
				{
					OnSwitchWheelRequest.Dispatch();
				}
			}
		}

		IEnumerator ShowAdWheelRewards(WheelSegmentData wheelRewardData)
		{
			yield return _commandFactory.Get<ShowModalDialogCommand<WheelRewardsDialogRoot>>()
				.ExecuteAsync(delegate (WheelRewardsDialogRoot root)
					{
						root.Configure( wheelRewardData, _isDoubleRewardActive );
					});
		}

		IEnumerator ShowAdWheelJackpotRewards(List<RewardItemConfig> adWheelRewardsData)
		{
			yield return _commandFactory.Get<ShowModalDialogCommand<WheelJackpotRewardsDialogRoot>>()
				.ExecuteAsync(delegate (WheelJackpotRewardsDialogRoot root)
					{
						root.Configure(adWheelRewardsData, _isDoubleRewardActive);
					});
		}
		
		void HandleCloseButtonClicked()
		{
			OnCloseButtonSignal.Dispatch();
		}
		
		/// <summary>
		/// Precedence from top to bottom: tutorial, double-reward intro, video, spinning, spin
		/// ticket, then ads available (cooldown or ready), and otherwise locked for today.
		/// </summary>
		void ValidateUIState()
		{
			if (IsShowingTutorial())
			{
				UpdateUIState(UIState.ShowingTutorial);
			}
			else if ( IsInDoubleRewardsSequence() )
			{
				UpdateUIState( UIState.DoubleRewardAnimation );
			}
			else if (IsWatchingAVideo())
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

		bool IsInDoubleRewardsSequence()
		{
			return _isDoubleRewardActive && _isDoubleRewardAnimationPlaying;
		}

		bool IsWatchingAVideo()
		{
			return _isWatchingAVideo;
		}
		
		bool IsSpinning()
		{
			return _isWheelSpinning;
		}

		bool IsShowingTutorial()
		{
			return _isShowingTutorial;
		}

		void UpdateUIState(UIState uiState)
		{
			if (_currentUIState != uiState)
			{
				_currentUIState = uiState;

				// The wheel is lit in SpinAvailable, IsSpinning and DoubleRewardAnimation, but
				// unlocked only in the first two, so the intro shows a lit wheel that cannot be
				// spun.
				SetWheelLightedUp(
					uiState == UIState.SpinAvailable
					|| uiState == UIState.IsSpinning
					|| uiState == UIState.DoubleRewardAnimation
				);
				SetWheelUnlocked(
					uiState == UIState.SpinAvailable
					|| uiState == UIState.IsSpinning
				);
				SetVideoClapEnabled(uiState == UIState.ReadyToWatch);
				SetLockedMessageEnabled(uiState == UIState.LockedForToday);
				SetCooldownTimerEnabled(uiState == UIState.WaitingForCooldown);
				videoButtonBehaviour.SetForcedWaitingMode(uiState == UIState.WatchingAds);
				spinButtonArrow.SetArrowVisible(uiState == UIState.SpinAvailable);

				switch (uiState)
				{
					case UIState.LockedForToday:
					case UIState.WaitingForCooldown:
					{
						_audioEngine.PlaySFX(Sounds.AdWheel.TRADER_COME_BACK_LATER);
						traderBehaviour.SetTraderMessage( true, L.Format( LocaKeys.WHEEL_crocodile_come_back ));
					}
						break;
					
					case UIState.ReadyToWatch:
					{			
						_audioEngine.PlaySFX(Sounds.AdWheel.TRADER_WATCH_VIDEO);
						// During the double-reward event, the ready-to-watch message uses the
						// event's text key instead of the regular one.
						string localeKey = _isDoubleRewardActive ? LocaKeys.EVENT_small_event_video_bunny_text : LocaKeys.WHEEL_crocodile_speech;
						traderBehaviour.SetTraderMessage( true, L.Format(localeKey) );
					}
						break;
					
					case UIState.SpinAvailable:
					{
						traderBehaviour.SetTraderMessage( true, L.Format( LocaKeys.WHEEL_spin_available ));
					}
						break;

					// All remaining states hide the trader message.
					default:
					{						
						traderBehaviour.SetTraderMessage( false, string.Empty );
					}
						break;
				}
			}
		}
		
		void SetCooldownTimerEnabled(bool isEnabled)
		{
			cooldownTimerBehaviour.gameObject.SetActive(isEnabled);
		}
		
		void SetWheelLightedUp(bool isLightedUp)
		{
			// Killing the running fades keeps fast state changes from leaving two tweens fighting
			// over alpha. The overlays fade to 0 when lit and to 0.6 when dark, over 0.3 s.
			lockedDarkOverlayTop.DOKill();
			lockedDarkOverlayBottom.DOKill();

			TweenFactory.UISequence()
				.Join(lockedDarkOverlayTop.DOFade(isLightedUp ? 0f : 0.6f, 0.3f))
				.Join(lockedDarkOverlayBottom.DOFade(isLightedUp ? 0f : 0.6f, 0.3f));
		}

		void SetWheelUnlocked(bool isUnlocked)
		{
			spinPanel.SetWheelUnlocked( isUnlocked );
		}

		void SetVideoClapEnabled(bool isEnabled)
		{
			videoButtonBehaviour.gameObject.SetActive(isEnabled);
		}

		void SetLockedMessageEnabled(bool isEnabled)
		{
			lockedDarkOverlayMessage.gameObject.SetActive(isEnabled);
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are compiled only when the
		/// SPIRIT_BUBBLES_CI symbol is defined.
		/// </summary>
		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		void CI_RegisterDebugButtons()
		{
			resetButton.gameObject.SetActive(true);
			resetButton.AddClickListener(() => { CI_HandleResetButton(); });

			freeSpinButton.gameObject.SetActive(true);
			freeSpinButton.AddClickListener(() => { CI_HandleFreeSpinCheat(); });
		}

		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		void CI_HandleResetButton()
		{
			_userData.ModifyInventory(new CI_AdWheelResetTransaction(_dateTimeService));
		}

		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		void CI_HandleFreeSpinCheat()
		{
			_userData.ModifyInventory(new CI_AdWheelFreeSpinTransaction());
		}
	}
}
