/*
 * Modal overlay offering an extra-shots package for coins during gameplay. Configure wires the
 * buttons. It hides close and disables coin buying in tutorial mode, and it shows either a secret
 * image or the package's bubble colours and price. TrackHardCurrencyFunnel creates the tracking
 * data that the buy routines later read. The buy-package and coin-shop flows pause game logic
 * around their async commands. A successful purchase dismisses the dialog with Ok, and a confirmed
 * quit dismisses it with Cancel after resolving the life at risk. The open, close, suspend and
 * resume sequences animate the canvas group.
 */
using fenlevio.foundation;
using Debug = fenlevio.foundation.SBDebug;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using Alsanor.Coroutines;

using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class GameplayExtraShotsSinglePackageDialogRoot : AnimatedModalSceneRoot
	{
		public Button closeButton;
		public BuyCoinsButton buyCoinsButton;
		public Button buyPackageButton;
		public Image buyPackageButtonIcon;

		public Camera uiCamera;
		public GameObject bubblesContainer;
		public GameObject packageContainer;
		public Image secretPackageImage;
		public TextMeshProUGUI coinsLabel;
		public List<Image> bubbleImages;
		public BubbleColorSpriteCollectionMap bubbleAppearanceConfig;

		public TextMeshProUGUI label;


		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected AuxEnginesHolder _auxEnginesHolder;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected PowerUpsModel _powerUpsModel;
		[Inject] protected IDateTimeService _dateTimeService;

		private GameplayStartParameters _gameplayStartParameters;
		/// <summary>
		/// Created only by TrackHardCurrencyFunnel. BuyPackageRoutine and BuyCoinsRoutine both read
		/// it, so that method is expected to have run first.
		/// </summary>
		private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;
		private ExtraShotsPackageConfig _extraShotsPackage;
		private bool _isShowingExtraShotsTutorial;

		public void Configure(ExtraShotsPackageConfig extraShotsPackage, GameplayStartParameters gameplayParameters, bool isShowingExtraShotsTutorial)
		{
			this._gameplayStartParameters = gameplayParameters;
			this._isShowingExtraShotsTutorial = isShowingExtraShotsTutorial;

			this._extraShotsPackage = extraShotsPackage;

            // The feature flag chooses between the hidden secret image and the visible bubble
            // colour previews.
            bool isSecretPackage = _featureFlags.secretExtraShotsPackage;

            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);
			buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
			buyCoinsButton.buyButton.interactable = !isShowingExtraShotsTutorial;

            // The auto-buy flag disables coin buying even outside the tutorial.
            if (_featureFlags.autoBuyIfEnoughCoinsBought)
            {
                buyCoinsButton.buyButton.interactable = false;
            }

			// The close button is hidden during the tutorial, which matches HandleBackButton
			// ignoring back presses then.
			this.closeButton.gameObject.SetActive(!isShowingExtraShotsTutorial);
            this.closeButton.AddClickListener(HandleCloseButton);

			this.buyPackageButton.AddClickListener(HandleBuyPackage);

            secretPackageImage.gameObject.SetActive(isSecretPackage);
            bubblesContainer.SetActive(!isSecretPackage);

            if (!isSecretPackage)
            {
                ConfigureBubbles(extraShotsPackage.colors);
            }

			ConfigurePrice(extraShotsPackage.price);
		}

		public void TrackHardCurrencyFunnel()
		{
			_hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("extra_shots", "game", true);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
        }

        public void StartBuyButtonAnimationForTutorial()
        {
            // Loops forever with about a 1.4 s cycle: a 1 s wait, a scale up to 1.3 over 0.2 s,
            // then a scale back to 1.0 over 0.2 s.
            TweenFactory.UISequence()
                .SetLoops(-1)
                .Insert(1.0f, buyPackageButton.transform.DOScale(1.3f, 0.2f).SetEase(Ease.OutQuad))
                .Insert(1.2f, buyPackageButton.transform.DOScale(1.0f, 0.2f).SetEase(Ease.OutQuad));
        }

        public override ModalSceneType ModalSceneType { get { return ModalSceneType.Overlay; } }

		/// <summary>
		/// In the tutorial the back press does nothing and returns false. Otherwise it starts the
		/// same quit flow as the close button and returns true.
		/// </summary>
		protected override bool HandleBackButton()
		{
			if (this._isShowingExtraShotsTutorial)
			{
				return false;
			}

			HandleCloseButton();
			return true;
		}

		void ConfigurePrice(int price)
		{
			this.coinsLabel.text = L.FormatNumber(price);
		}

		private void ConfigureBubbles(BubbleColor[] colors)
        {
            if (bubbleImages.Count != colors.Length)
            {
                Debug.LogError("Invalid package setup for the exra shots package");
            }

            for (int i = 0; i < colors.Length; i++)
            {
                // Each image shows the first sprite of the collection for its colour.
                bubbleImages[i].sprite = bubbleAppearanceConfig.GetCollection(colors[i]).sprites[0];
            }
        }

		private void HandleBuyPackage()
		{
			StartCoroutine(BuyPackageRoutine());
		}

		private void HandleCloseButton()
		{
			StartCoroutine(QuitRoutine());
		}

		private void HandleBuyCoinsButtonPressed()
		{
			StartCoroutine(BuyCoinsRoutine());
		}

		IEnumerator QuitRoutine()
		{
			var command = _commandFactory.Get<ConfirmGameplayQuitCommand>();

			yield return command.ExecuteAsync(_gameplayStartParameters);

			// If the player declines, the dialog stays open and nothing else happens.
			if (command.IsConfirmed)
			{
				_commandFactory.Get<ResolveLifeAtRiskCommand>().Execute(false, false);
				Dismiss(DefaultModalUserAction.Cancel);
			}
		}

		IEnumerator BuyCoinsRoutine()
		{
			// Game logic stays paused for as long as the coin shop is open, and the pause is
			// removed once it completes.
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

			var flowTrackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData, false);

			yield return _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, true);

			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
		}

		private IEnumerator BuyPackageRoutine()
		{
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

			// For example, packageName "small" gives "extra_shots_small", which is reported with
			// quantity 1 and the package price.
			var itemName = string.Format("extra_shots_{0}", _extraShotsPackage.packageName);
			_hardCurrencyFlowTrackingData.ProductSelected(itemName, 1, _extraShotsPackage.price);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

			var spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();

			yield return spendCoinsCommand.ExecuteAsync(_extraShotsPackage.price, _hardCurrencyFlowTrackingData);

			// On failure the dialog stays open, but the pause is still removed below.
			if (spendCoinsCommand.WasSuccessful)
			{
				// The coin-fly animation plays only when purchased coins were spent automatically,
				// and it finishes before stats are recorded and the dialog is dismissed.
				if (spendCoinsCommand.HasSpentPurchasedCoinsAutomatically)
				{
					yield return this.StartCoroutine(AnimateExtraShotsPurchase(_extraShotsPackage));
				}

				_commandFactory.Get<AddCoinsSpentToGameStatisticsCommand>().Execute(_extraShotsPackage.price);
				// Dismissal happens before the pause is removed on the following line.
				Dismiss(DefaultModalUserAction.Ok);
			}

			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
		}

		private IEnumerator AnimateExtraShotsPurchase(ExtraShotsPackageConfig packageConfig)
		{
			// Input stays locked for the whole animation and is released only after the coin
			// sequence completes.
			var singleTapToken = _blockInputEngine.LockInput("Purchase animation");

			// Realtime waiting keeps the delay running even when time scale is affected by the
			// game pause.
			yield return new WaitForSecondsRealtime(0.3f);

			var iconsAmount = 5;
			// Five icons fly between these screen points, from the buy-coins button to the package
			// button icon.
			var coinsTo = uiCamera.WorldToScreenPoint(buyPackageButtonIcon.transform.position);
			var coinsFrom = uiCamera.WorldToScreenPoint(buyCoinsButton.transform.position);

			var coinsSequence = _auxEnginesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(
				iconsAmount,
				coinsFrom,
				coinsTo,
				buyPackageButtonIcon.sprite,
                false,
                false
            );

			// Counts the coin label down by the package price over the sequence's full duration,
			// including loops.
			buyCoinsButton.coinsLabel.CountUpCoins(-1 * packageConfig.price, coinsSequence.Duration(true));

			yield return coinsSequence.WaitForCompletion();

			_blockInputEngine.UnlockInput(singleTapToken);
		}

		/// <summary>
		/// From() tweens animate from the given offsets back to the current layout. The canvas
		/// starts at 0 s, then the label, the package and the button follow at 0.1 s steps, and the
		/// open sound plays at the start.
		/// </summary>
		protected override Sequence CreateOpenSequence()
		{
			return TweenFactory.UISequence()
				.SetAutoKill()
				.SetRecyclable()
				.Insert(0.0f, canvasGroup.DOFade(0.0f, 0.3f).From())
				.Insert(0.0f, canvasGroup.transform.DOLocalMoveY(-500, 0.3f).From())
				.Insert(0.1f, label.transform.DOLocalMoveY(-100, 0.3f).From().SetEase(Ease.OutCubic))
				.Insert(0.2f, packageContainer.transform.DOLocalMoveY(-300, 0.3f).From().SetEase(Ease.OutCubic))
				.Insert(0.3f, buyPackageButton.transform.DOLocalMoveY(-300, 0.3f).From().SetEase(Ease.OutCubic))
				.InsertCallback(0.0f, () => AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN, false));
		}

		protected override Sequence CreateCloseSequence()
		{
			// Fades out and slides the canvas 500 units down over 0.2 s.
			return TweenFactory.UISequence()
				.SetAutoKill()
				.SetRecyclable()
				.Insert(0.0f, canvasGroup.DOFade(0.0f, 0.2f))
				.Insert(0.0f, canvasGroup.transform.DOLocalMoveY(-500, 0.2f));
		}

		protected override Sequence CreateSuspendSequence()
		{
			// Interaction is switched off at the start of the hide, so taps cannot reach the
			// dialog while it fades.
			return TweenFactory.UISequence()
				.SetAutoKill()
				.SetRecyclable()
				.Insert(0.0f, canvasGroup.DOFade(0.0f, 0.1f))
				.Insert(0.0f, canvasGroup.transform.DOLocalMoveY(-500, 0.1f))
				.InsertCallback(0.0f, delegate
				{
					this.canvasGroup.interactable = false;
					this.canvasGroup.blocksRaycasts = false;
				});
		}

		protected override Sequence CreateResumeSequence()
		{
			// Interaction returns at 0.3 s, which is when the 0.2 s delayed, 0.1 s long fade-in
			// ends.
			return TweenFactory.UISequence()
				.SetAutoKill()
				.SetRecyclable()
				.Insert(0.2f, canvasGroup.DOFade(1.0f, 0.1f))
				.Insert(0.2f, canvasGroup.transform.DOLocalMoveY(0.0f, 0.1f))
				.InsertCallback(0.3f, delegate
				{
					this.canvasGroup.interactable = true;
					this.canvasGroup.blocksRaycasts = true;
				});
		}

	}


}
