/*
 * Modal wheel dialog used during a level. It builds segment data from the ingame wheel config and
 * lets the player spin while no cooldown is pending. It closes with either a Close result or a
 * WonExtraShots result that carries the won package. Two coroutines started in OnPostConstruct run
 * every frame: one keeps the locked, cooldown and ready visuals in step with the spinning flag and
 * the inventory's next spin time, and the other refreshes the coins button and the lives display.
 * Configure stores the extra-shots packages keyed by segment index and can force the outcome of
 * the first spin for the tutorial.
 */
namespace fenlevio.gameplay {
	using System.Collections;
	using System.Collections.Generic;
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.UI;
	using fenlevio.application;
	using fenlevio.foundation;
	using SBDebug = fenlevio.SBDebug;

	public class IngameWheelDialogRoot : AnimatedModalSceneRoot<IngameWheelDialogRoot.Result> {

		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected ConfigService _configService;
		[Inject] protected ICoroutineRunner _coroutineRunner;
		[Inject] protected IAudioEngine _audioEngine;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected IDateTimeService _dateTimeService;
		[Inject] protected ITimedEventsService _timedEventsService;

		public Camera uiCamera;

		public Button closeButton;
		public Button resetButton;

		public Button buySpinButton;
		public BuyCoinsButton buyCoinsButton;

		public LivesInfoElement livesCountAndTimer;

		public Image lockedDarkOverlayTop;
		public Image lockedDarkOverlayBottom;

		public RectTransform cooldownPanel;
		public TMPro.TextMeshProUGUI cooldownPriceLabel;
		public WheelCooldownTimerBehaviour cooldownTimerBehaviour;

		public WheelDialogSpinPanel spinPanel;
		public SpinningWheelButtonArrowBehaviour spinButtonArrow;
		public Transform spinButtonTutorial;

		public Transform wheelPanel;

		/// <summary>
		/// Built once in OnPostConstruct; spin results are indexes into this list.
		/// </summary>
		private List<WheelSegmentData> _wheelRewardList;
		/// <summary>
		/// Starts at the enum default None, which ValidateUIState never picks, so the first check
		/// always applies the visuals.
		/// </summary>
		private UIState _currentUIState;
		/// <summary>
		/// True from the start of a spin until input is unlocked; it is what makes ValidateUIState
		/// choose IsSpinning.
		/// </summary>
		private bool _isWheelSpinning;
		/// <summary>
		/// Guards Spin against a second overlapping SpinRoutine. It stays set until the reward
		/// branch finishes, which for lives includes waiting on the rewards dialog.
		/// </summary>
		private bool _spinRoutineRunning;
		/// <summary>
		/// -1 means the spin command chooses the result. A tutorial sets this from firstSpinIndex,
		/// and SpinRoutine clears it after one use.
		/// </summary>
		private int _predeterminedSpinIndex = -1;

		/// <summary>
		/// Keyed by segment index as a string, so segment 3 reads key "3".
		/// </summary>
		private Dictionary<string, ExtraShotsPackageConfig> _ingameWheelExtraShotsList;

		public override void OnPostConstruct() {
			base.OnPostConstruct();

			// hide debug button
			resetButton.gameObject.SetActive(false);

			// Create the segment data for the spin panel
			_wheelRewardList = _commandFactory.Get<WheelCalculateSegmentDataListCommand>().Execute(_configService.GetConfig<IngameWheelConfig>());

			// setup the wheel
			spinPanel.Setup(_wheelRewardList);
			// The panel's spin requests also go through Spin, so the re-entry guard covers them.
			spinPanel.requestSpinSignal.AddListener(HandleRequestSpin);

			// setup panels and UI
			cooldownPriceLabel.text = L.FormatNumber(_configService.GetConfig<IngameWheelConfig>().spinCost);
			cooldownTimerBehaviour.Setup(_userDataModel.GetInventory().GetIngameWheelInventory(), _dateTimeService);
			closeButton.AddClickListener(HandleCloseButtonClicked);
			buySpinButton.AddClickListener(HandleBuySpinButtonClicked);
			// When improvedIngameWheel is set, both coin purchase buttons are hidden and
			// SetupCoinsButton does nothing.
			buySpinButton.gameObject.SetActive(!_featureFlags.improvedIngameWheel);
			buyCoinsButton.gameObject.SetActive(!_featureFlags.improvedIngameWheel);

			StartCoroutine(ValidateUIStateRoutine());
			StartCoroutine(UpdateLivesAndCoinsRoutine());
		}

		public void Configure(bool showIngameTutorial, Dictionary<string, ExtraShotsPackageConfig> ingameWheelExtraShotsList) {
			_ingameWheelExtraShotsList = ingameWheelExtraShotsList;

			ConfigureExtraShotsWheelSegments();
			// During the tutorial the close button is hidden, so the player has to spin and
			// receive the forced result.
			closeButton.gameObject.SetActive(!showIngameTutorial);
			if (showIngameTutorial) {
				_predeterminedSpinIndex = _configService.GetConfig<IngameWheelConfig>().firstSpinIndex;
			}
		}

		private void ConfigureExtraShotsWheelSegments() {
			var extraShotSegments = spinPanel.GetSegmentsForRewardType(RewardItemType.ExtraShots);
			foreach (var segmentBehaviour in extraShotSegments) {
				// The as-cast skips any segment that is not the ingame variant.
				var ingameSegmentBehaviour = segmentBehaviour as IngameSpinningWheelSegmentBehaviour;
				if (ingameSegmentBehaviour != null) {
					// The dictionary indexer throws KeyNotFoundException if no entry exists for a
					// segment's index.
					ingameSegmentBehaviour.ConfigureExtraShots(_ingameWheelExtraShotsList[ingameSegmentBehaviour.Index.ToString()]);
				}
			}
		}

		private void SetupCoinsButton() {
			if (!_featureFlags.improvedIngameWheel) {
				buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
				buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);
				if (_featureFlags.autoBuyIfEnoughCoinsBought) {
					buyCoinsButton.buyButton.interactable = false;
				}
			}
		}

		private void HandleBuyCoinsButtonPressed() {
			_coroutineRunner.StartRoutine(CoinShopRoutine());
		}

		private IEnumerator UpdateLivesAndCoinsRoutine() {
			yield return null;
			while (true) {
				SetupCoinsButton();
				livesCountAndTimer.SetupAndStartUpdateRoutine(_userDataModel.GetInventory(), _configService.GetConfig<LivesConfig>(), _timedEventsService, _dateTimeService);

				yield return null;
			}
		}

		private IEnumerator CoinShopRoutine() {
			yield return _commandFactory.Get<ShowModalDialogCommand<CoinsShopRoot, BaseRealMoneyShopRoot.Result>>()
				.ExecuteAsync(root => { root.Configure(false, 0); });
		}

		private IEnumerator ValidateUIStateRoutine() {
			yield return null;
			while (true) {
				ValidateUIState();
				yield return null;
			}
		}

		/// <summary>
		/// While a SpinRoutine is running, calls only log a warning, so repeated presses cannot
		/// start overlapping spins.
		/// </summary>
		public void Spin() {
			if (!_spinRoutineRunning) {
				StartCoroutine(SpinRoutine());
			} else {
				SBDebug.LogWarning("Ingame Wheel: wheel is already spinning when Spin() called");
			}
		}

		private void HandleRequestSpin() {
			Spin();
		}

		private IEnumerator SpinRoutine() {
			_spinRoutineRunning = true;
			string breadcrumb = "Ingame wheel spin";

			SBDebug.AddBreadcrumb(breadcrumb);
			// Input stays locked through the spin and the flash animation and is released before
			// the reward is handled.
			BlockInputToken blockInputToken = _blockInputEngine.LockInput(breadcrumb);
			_isWheelSpinning = true;

			// Calculate the spin result
			var spinCommand = _commandFactory.Get<IngameWheelSpinCommand>();
			// A forced index decides the outcome of this spin only; it is reset on the next line.
			WheelSpinResult spinResult = spinCommand.Execute(_wheelRewardList, _predeterminedSpinIndex);
			_predeterminedSpinIndex = -1;

			// Spin the wheel and show the result
			yield return spinPanel.SpinToIndex(spinResult.index);
			// A one-second pause in real time, unaffected by time scale, before the highlight.
			yield return new WaitForSecondsRealtime(1.0f);

			// animate it
			_audioEngine.PlaySFX(Sounds.AdWheel.REWARD_HIGHLIGHT);
			yield return spinPanel.PlayFlashWheelEntryAnimation(spinResult.index);

			// Save user data (persist inventory)
			_commandFactory.Get<SaveUserDataCommand>().Execute();

			// Unblock input
			_blockInputEngine.UnlockInput(blockInputToken);
			_isWheelSpinning = false;

			// The reward type decides the outcome. Lives are granted and shown in a rewards
			// dialog, extra shots end the dialog with the package, and any other type closes it
			// only under improvedIngameWheel.
			var reward = _wheelRewardList[spinResult.index].reward;
			switch (reward.GetRewardType()) {
				case RewardItemType.Lives:
					// close original process
					if (_featureFlags.improvedIngameWheel) {
						// Only under improvedIngameWheel is this dialog set to close here, and
						// that request is made before the rewards dialog opens.
						DismissOnResume(new Result(Result.Type.Close));
					}

					// add new lives
					_commandFactory.Get<AddLivesCommand>().Execute(reward.amount);

					// Show rewards dialog
					yield return _commandFactory.Get<ShowModalDialogCommand<WheelRewardsDialogRoot>>()
						.ExecuteAsync(root => root.Configure(_wheelRewardList[spinResult.index], false));
					break;
				case RewardItemType.ExtraShots:
					// Looks up the package by the won index; for example, index 2 reads key "2"
					// from the dictionary passed to Configure.
					var package = _ingameWheelExtraShotsList[spinResult.index.ToString()];
					Dismiss(new Result(Result.Type.WonExtraShots, package));
					break;
				// Without improvedIngameWheel the dialog stays open, and the per-frame check then
				// shows the cooldown or ready state.
				default:
					if (_featureFlags.improvedIngameWheel) {
						Dismiss(new Result(Result.Type.Close));
					}
					break;
			}
			_spinRoutineRunning = false;
		}

		private void HandleCloseButtonClicked() {
			Dismiss(new Result(Result.Type.Close));
		}

		private void HandleBuySpinButtonClicked() {
			_coroutineRunner.StartRoutine(BuySpinRoutine());
		}

		private IEnumerator BuySpinRoutine() {
			// track
			HardCurrencyFlowTrackingData trackingData = new HardCurrencyFlowTrackingData("ingame_wheel", "game_lost", true);
			// The same configured cost is used for tracking, for charging and for the coin
			// statistics.
			int spinCost = _configService.GetConfig<IngameWheelConfig>().spinCost;
			trackingData.ProductSelected("ingame_spin", 1, spinCost);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(trackingData, HardCurrencyFunnelStep.ChooseProduct);

			// charge player
			var spendCoinsCmd = _commandFactory.Get<SpendCoinsCommand>();
			yield return spendCoinsCmd.ExecuteAsync(spinCost, trackingData);
			// The statistics update and the wheel reset run only when the charge succeeded; a
			// failed spend changes nothing here.
			if (spendCoinsCmd.WasSuccessful) {

				// track
				_commandFactory.Get<AddCoinsSpentToGameStatisticsCommand>().Execute(spinCost);

				// reset wheel
				_commandFactory.Get<IngameWheelBuySpinCommand>().Execute();
			}
		}

		/// <summary>
		/// Spinning takes priority over cooldown, so the wheel stays unlocked during a spin even if
		/// the next spin time already lies in the future.
		/// </summary>
		private void ValidateUIState() {
			if (IsSpinning()) {
				UpdateUIState(UIState.IsSpinning);
			} else if (IsCooldownActive()) {
				UpdateUIState(UIState.WaitingForCooldown);
			} else {
				UpdateUIState(UIState.ReadyToSpin);
			}
		}

		private bool IsCooldownActive() {
			// Uses real UTC time; the cooldown is active while the inventory's next spin time is
			// still ahead.
			return System.DateTime.UtcNow < _userDataModel.GetInventory().GetIngameWheelInventory().NextSpinTime();
		}

		private bool IsSpinning() {
			return _isWheelSpinning;
		}

		public void UpdateUIState(UIState uiState) {
			// Visuals change only on a transition, so calling this every frame does not restart
			// the fades.
			if (_currentUIState != uiState) {
				_currentUIState = uiState;

				// update wheel interaction
				SetWheelUnlocked(uiState == UIState.ReadyToSpin || uiState == UIState.IsSpinning);

				// update cooldown timer visibility
				SetCooldownTimerEnabled(uiState == UIState.WaitingForCooldown);

				// update spin button arrow visibility
				spinButtonArrow.SetArrowVisible(uiState == UIState.ReadyToSpin);
			}
		}

		private void SetCooldownTimerEnabled(bool isEnabled) {
			cooldownPanel.gameObject.SetActive(isEnabled);
		}

		private void SetWheelUnlocked(bool isUnlocked) {
			// Killing the running fade first lets a new state override a half-finished one, so two
			// tweens never fight over the same alpha.
			lockedDarkOverlayTop.DOKill();
			// Fades to 0.6 alpha when locked and to 0 when unlocked, over 0.3 seconds of unscaled
			// time.
			lockedDarkOverlayTop.DOFade(isUnlocked ? 0.0f : 0.6f, 0.3f).SetUpdate(isIndependentUpdate: true);

			lockedDarkOverlayBottom.DOKill();
			lockedDarkOverlayBottom.DOFade(isUnlocked ? 0.0f : 0.6f, 0.3f).SetUpdate(isIndependentUpdate: true);

			spinPanel.SetWheelUnlocked(isUnlocked);
		}

		protected override Sequence CreateOpenSequence() {
			// The dialog fades in and slides down from a local y of 500 with OutBack, while the
			// wheel panel drops from 300 units above its rest position with an elastic ease over
			// 0.6 seconds.
			return DOTween.Sequence()
				.SetAutoKill()
				.SetRecyclable()
				.SetUpdate(isIndependentUpdate: true)

				.Insert(0.0f, canvasGroup.DOFade(0.0f, 0.3f).From())
				.Insert(0.0f, canvasGroup.transform.DOLocalMoveY(500.0f, 0.3f).From().SetEase(Ease.OutBack))
				.InsertCallback(0.0f, () => {
					AudioEngine.Instance.PlaySFX(Sounds.AdWheel.DIALOG_OPEN);
				})
				.Insert(0.0f, wheelPanel.DOLocalMoveY(300.0f, 0.6f).From(true).SetEase(Ease.OutElastic, 1.7f, 0.3f))
			;
		}

		protected override Sequence CreateSuspendSequence() {
			return DOTween.Sequence()
				.SetAutoKill()
				.SetRecyclable()
				.SetUpdate(isIndependentUpdate: true)

				.InsertCallback(0.0f, () => {
					// Input is switched off at the very start, while the dialog shrinks to 95% and
					// fades out over 0.2 seconds.
					canvasGroup.interactable = false;
					canvasGroup.blocksRaycasts = false;
				})

				.Insert(0.0f, canvasGroup.transform.DOScale(0.95f, 0.2f))
				.Insert(0.0f, canvasGroup.DOFade(0.0f, 0.2f))
			;
		}

		protected override Sequence CreateResumeSequence() {
			SetupCoinsButton();
			return DOTween.Sequence()
				.SetAutoKill()
				.SetRecyclable()
				.SetUpdate(isIndependentUpdate: true)

				.InsertCallback(0.3f, () => {
					// Input returns at 0.3 seconds: after the 0.2-second fade and partway through
					// the scale back to full size, which ends at 0.4 seconds.
					canvasGroup.interactable = true;
					canvasGroup.blocksRaycasts = true;
				})

				.Insert(0.0f, canvasGroup.DOFade(1.0f, 0.2f))
				.Insert(0.2f, canvasGroup.transform.DOScale(1.0f, 0.2f))
			;
		}

		#region DEBUG
		// --------------------------------------------------------

		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_RegisterDebugButtons() {
			resetButton.gameObject.SetActive(true);
			resetButton.AddClickListener(() => { CI_HandleResetButton(); });
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are compiled in only when
		/// that symbol is defined.
		/// </summary>
		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_HandleResetButton() {
			_userDataModel.ModifyInventory(new CI_IngameWheelResetTransaction());
		}
		// --------------------------------------------------------
		#endregion

		protected override bool HandleBackButton() {
			// The back button closes the dialog with the same Close result as the close button.
			Dismiss(new Result(Result.Type.Close));
			return true;
		}

		/// <summary>
		/// None is only the starting value; ValidateUIState always picks one of the other three.
		/// </summary>
		public enum UIState {
			None,
			WaitingForCooldown,
			ReadyToSpin,
			IsSpinning
		}

		/// <summary>
		/// The dialog's outcome; package is set only for WonExtraShots and is left at its default
		/// for Close.
		/// </summary>
		public struct Result {
			public enum Type {
				Close,
				WonExtraShots
			}

			public readonly Type type;
			public readonly ExtraShotsPackageConfig package;

			public Result(Type type, ExtraShotsPackageConfig package = default) {
				this.type = type;
				this.package = package;
			}
		}
	}
}
