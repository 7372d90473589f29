/*
 * Runs a full-screen dialog where the player browses hats, buys them with coins, equips or removes
 * them on a Spine character preview, and shares a photo. LoadingRoutine loads the character, the
 * window background and every supported hat icon. It then builds the shared list of item view
 * objects, fills the list panel, selects the first hat and starts the open animation. Taps on the
 * list, the tabs and the buttons all go through _currentlySelectedItem and the list. Whenever user
 * progress changes, the Refresh methods copy the new state from the progress data and LocalHistory
 * into that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CharacterCustomizationDialogRoot : SoftLoadingModalSceneRoot
	{
		//editor set references
		public Camera uiCamera;
		public Button dismissButton;
		public BuyCoinsButton buyCoinsButton;
		
		public RectTransform characterContainer;
		public SpriteRenderer background;
		public Image suspendedOverlayImage;
		
		[Space]
		public RectTransform sharingCameraAnchor;
		public Camera shareCamera;
		[Space]
		public CharacterCustomizationShareContainer shareContainer;
		public CharacterCustomizationInformationUIContainer informationContainer;
		public CharacterCustomizationItemListPanel itemListPanel;
		public CharacterCustomizationTabsPanel tabsPanel;
		
		private SpineCharacterCustomization _spineCharacterCustomization;
		/// <summary>
		/// Shared item view objects; RefreshItemListPanel rewrites their flags in place and then
		/// asks the panel to refresh, so the panel and the sidebar read the same objects.
		/// </summary>
		private List<CharacterCustomizationItemVO> _customizationItemVos = new List<CharacterCustomizationItemVO>();
		/// <summary>
		/// Stays null until the first HandleHatSelected call; that null is how the first selection
		/// is recognised.
		/// </summary>
		private CharacterCustomizationItemVO _currentlySelectedItem;
		private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

		/// <summary>
		/// Read only when LoadingRoutine finishes, so it has an effect only if Configure runs
		/// before loading completes.
		/// </summary>
		private string _hatIdToFocus;

		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ContentService _contentService;
		[Inject] protected ConfigService _configService;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected AuxEnginesHolder _auxEnginesHolder;
		[Inject] protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;
		[Inject] protected FeatureFlags _featureFlags;

		/// <summary>
		/// Becomes true only at the very end of LoadingRoutine, after the list, selection and open
		/// animation are set up.
		/// </summary>
		public bool IsLoaded { get; private set; }

		public override void OnPostConstruct()
		{
			dismissButton.AddClickListener(HandleDismissButtonPressed);
				
			shareContainer.shareButton.AddClickListener(HandleShareButtonPressed);
			shareContainer.sharePhotoSignal.AddListener(HandleSharePhoto);

			buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
			buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);
				
			itemListPanel.itemSelectedSignal.AddListener(HandleHatSelected);

			informationContainer.animatedCustomizationButtonContainer.buyButton.AddClickListener(HandleBuyButton);
			informationContainer.animatedCustomizationButtonContainer.equipButton.AddClickListener(HandleEquipButton);
			informationContainer.animatedCustomizationButtonContainer.unequipButton.AddClickListener(HandleUnequipButton);

			tabsPanel.tabSwitchOccured.AddListener(HandleTabSwitchOccured);
				
			suspendedOverlayImage.gameObject.SetActive(false);

			shareContainer.SetUpBlockInputEngine(_blockInputEngine);
				
			// One tracking object is reused for every hat; ProductSelected overwrites its product
			// before each funnel event.
			_hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("customization_item", "city_map", false, default(TierPath));
		}

		public void Configure(string hatIdToFocus)
		{
			_hatIdToFocus = hatIdToFocus;
			// The item list is built only from supported hats, so an equipped hat outside that set
			// would have no matching entry for the initial selection.
			EnsureEquippedHatIsSupported();
		}

		private void EnsureEquippedHatIsSupported()
		{
			string currentlyEquippedHatId = _userDataModel.GetProgress().GetCustomizationProgress().GetCurrentUsedHatId();
			if (!CharacterCustomizationLocalizationHelper.IsHatSupported(currentlyEquippedHatId))
			{
				// Executing the equip command with null is the same call HandleUnequipButton uses
				// to remove the hat.
				_commandFactory.Get<EquipHatCommand>().Execute(null);
			}
		}

		private void InitCustomizationItemVos(Dictionary<string, Sprite> hatIcons)
		{
			var customizationProgress = _userDataModel.GetProgress().GetCustomizationProgress();
			var allCustomizationItems = _configService.GetConfig<CharacterCustomizationConfig>().GetSupportedCharacterCustomizationItems();
			string currentlyEquippedHat = customizationProgress.GetCurrentUsedHatId();
			var localHistory = LocalHistory.Instance;

			// The icon dictionary is filled from the same supported-item list in LoadingRoutine,
			// so every id has a key here. The two identical comparisons both start out marking
			// only the equipped hat.
			_customizationItemVos = allCustomizationItems.ConvertAll(i => 
				new CharacterCustomizationItemVO( i, hatIcons[i.id], 
					customizationProgress.IsHatUnlocked(i.id), 
					i.id == currentlyEquippedHat, 
					i.id == currentlyEquippedHat,
					localHistory.IsHatNewlyUnlocked(i.id) ));
		}

		private void SetupCharacterWrapper(SpineCharacterWrapper characterWrapper)
		{
			// Passing false keeps the wrapper's local layout relative to the container; the
			// wrapper stays inactive until StartOpenAnimation shows it.
			characterWrapper.transform.SetParent(characterContainer.transform, false);
			characterWrapper.gameObject.SetActive(false);

			_spineCharacterCustomization = characterWrapper.GetComponent<SpineCharacterCustomization>();
			_spineCharacterCustomization.SetUp();
		}

		private void SelectInitialHat(string focusedHatId)
		{
			var customizationProgress = _userDataModel.GetProgress().GetCustomizationProgress();

			// A non-empty focus id wins over the equipped hat. If both are empty, the null-hat
			// item is selected instead of one from the list.
			string currentlySelectedHat = !string.IsNullOrEmpty(focusedHatId)
				? focusedHatId
				: customizationProgress.GetCurrentUsedHatId();

			bool thereIsNoInitalSelation = string.IsNullOrEmpty(currentlySelectedHat);
			var itemToSelect = !thereIsNoInitalSelation
				? _customizationItemVos.Find(o => o.id == currentlySelectedHat)
				: CharacterCustomizationItemVO.GetNullHatVo();

			HandleHatSelected(itemToSelect);
		}

		private void HandleHatSelected(CharacterCustomizationItemVO itemVo)
		{
			bool isInitialSelection = _currentlySelectedItem == null;
			// Choosing the already selected id only swaps the reference; it runs no refresh,
			// animation or tracking.
			bool isNewSelection = isInitialSelection || itemVo.id != _currentlySelectedItem.id;

			_currentlySelectedItem = itemVo;

			if (isNewSelection)
			{
				// The seen state is saved to LocalHistory, because RefreshItemListPanel reads the
				// new tag back from there and not from the view object.
				if (itemVo.isTaggedNew)
				{
					LocalHistory.Instance.MarkHatSeen(itemVo.id);
					LocalHistory.Save();
					itemVo.isTaggedNew = false;
				}

				RefreshItemListPanel();
				RefreshSidebar(itemVo);
				RefreshCharacterPreview(itemVo);
				
				// The automatic selection made while opening skips the choose animation and tap
				// tracking; only later picks are treated as player taps.
				if (!isInitialSelection)
				{
					if (!itemVo.IsLockedByProgress())
					{
						_spineCharacterCustomization.PlayChooseHatAnimation();
					}

					_commandFactory.Get<TrackTapOnCustomizationItemCommand>().Execute(itemVo.id, itemVo.price, itemVo.isUnlocked);
					
					// Only locked hats that can be bought count as the Show step of the coin
					// funnel.
					if (itemVo.IsPurchasable() && !itemVo.isUnlocked)
					{
						_hardCurrencyFlowTrackingData.ProductSelected(itemVo.id, 1, itemVo.price);
						_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(
							_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
					}
				}
			}
		}

		private void HandleEquipButton()
		{
			_commandFactory.Get<EquipHatCommand>().Execute(_currentlySelectedItem.id);
			RefreshItemListPanel();
			RefreshSidebar(_currentlySelectedItem);
			_spineCharacterCustomization.PlayEquipHatAnimation();
		}

		private void HandleUnequipButton()
		{
			// Selection moves to the null-hat item before the refreshes, so the list, sidebar and
			// preview all show no hat.
			_currentlySelectedItem = CharacterCustomizationItemVO.GetNullHatVo();
			_commandFactory.Get<EquipHatCommand>().Execute(null);
			RefreshItemListPanel();
			RefreshSidebar(_currentlySelectedItem);
			RefreshCharacterPreview(_currentlySelectedItem);
			_spineCharacterCustomization.PlayUnequipHatAnimation();
		}

		private void HandleBuyButton()
		{
			StartCoroutine(BuyHatRoutine());
		}

		/// <summary>
		/// Records the ChooseProduct step, then spends coins. On success it unlocks, claims and
		/// equips the hat, locks input and greys out the buy button. It then flies coin icons from
		/// the coins button to the hat's cell while the label counts down, and finally refreshes
		/// the views and unlocks input.
		/// </summary>
		private IEnumerator BuyHatRoutine()
		{
			_hardCurrencyFlowTrackingData.ProductSelected(_currentlySelectedItem.id, 1, _currentlySelectedItem.price);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(
				_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

			// Holding the label keeps it from jumping to the new balance before the flying coins
			// and the countdown show the spend.
			buyCoinsButton.coinsLabel.FreezeDisplayLabel();

			var spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
			yield return spendCoinsCommand.ExecuteAsync(_currentlySelectedItem.price, _hardCurrencyFlowTrackingData);

			if (spendCoinsCommand.WasSuccessful)
			{
				//unlock 
				_commandFactory.Get<UnlockHatCommand>().Execute(_currentlySelectedItem.id);
				_userDataModel.ModifyProgress(new ClaimHatTransaction(new List<string>() {_currentlySelectedItem.id}));
				
				//equip
				_commandFactory.Get<EquipHatCommand>().Execute(_currentlySelectedItem.id);
			
				_commandFactory.Get<ForceSaveUserDataCommand>();
				
				if (spendCoinsCommand.HasSpentPurchasedCoinsAutomatically)
				{
					// Real time, so the short pause still happens when timeScale is changed.
					yield return new WaitForSecondsRealtime(0.3f);
				}
				
				var token = _blockInputEngine.LockInput("Buy customization item animation");

				//grey out the buy button
				yield return informationContainer.animatedCustomizationButtonContainer.GreyOutBuyButton().WaitForCompletion();

				var fromPosition = uiCamera.WorldToScreenPoint(buyCoinsButton.transform.position);
				var itemRectTransform = itemListPanel.GetRectTransformOfHatSelectable(_currentlySelectedItem.id);
				var toPosition = uiCamera.WorldToScreenPoint(itemRectTransform.position);
				var flyingCoinsSequence = _auxEnginesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(_currentlySelectedItem.price, fromPosition, toPosition, _coinsShopDescriptionsConfig.GetIcon(), false);
				
				//Display count down
				buyCoinsButton.coinsLabel.CountDownCoins(_currentlySelectedItem.price, flyingCoinsSequence.Duration());
				
				yield return flyingCoinsSequence.WaitForCompletion();
				
				RefreshItemListPanel();
				informationContainer.animatedCustomizationButtonContainer.ResetBuyButtonColors();
				RefreshSidebar(_currentlySelectedItem);
				_spineCharacterCustomization.PlayBuyHatAnimation();
				_blockInputEngine.UnlockInput(token);
			}

			// Runs whether or not the spend succeeded, so the label is never left frozen.
			buyCoinsButton.coinsLabel.UnfreezeDisplayLabel();
		}

		private void HandleBuyCoinsButtonPressed()
		{
			// The coin shop is opened with tracking derived from this dialog's funnel data and is
			// not awaited.
			var paymentFlowTrackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData, false);
			_commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(paymentFlowTrackingData, false);
		}

		private void HandleTabSwitchOccured(CharacterCustomizationTabsPanel.Tab tabSelected)
		{
			// Every tab reuses the same item list; the panel gets only the chosen tab along with
			// it.
			ConfigureItemListForTab(_customizationItemVos, tabSelected);
		}

		private void HandleDismissButtonPressed()
		{
			Dismiss();
		}

		private void HandleShareButtonPressed()
		{
			_spineCharacterCustomization.PlayShareAnimation();
			// The share camera is moved to the anchor before the sharing animation, so the photo
			// frames the character.
			shareCamera.transform.position = sharingCameraAnchor.transform.position;
			shareContainer.PlaySharingAnimationRoutine();
						
			var customizationProgress = _userDataModel.GetProgress().GetCustomizationProgress();
			string currentlyUsedHat = customizationProgress.GetCurrentUsedHatId();
			// Tracking reports the equipped hat from progress, which can differ from the hat
			// currently selected in the list.
			_commandFactory.Get<TrackTapHatShareIconCommand>().Execute(currentlyUsedHat);
		}

		private void HandleSharePhoto(Texture2D photo)
		{
			// The share command is started without waiting for it, and tracking follows right
			// away.
			_commandFactory.Get<NativeShareCommand>().ExecuteAsync(photo);
			var customizationProgress = _userDataModel.GetProgress().GetCustomizationProgress();
			string currentlyUsedHat = customizationProgress.GetCurrentUsedHatId();
			_commandFactory.Get<TrackHatShareCommand>().Execute(currentlyUsedHat);
		}

		private void ConfigureItemListForTab(List<CharacterCustomizationItemVO> itemVos,
			CharacterCustomizationTabsPanel.Tab tab)
		{
			itemListPanel.Configure(itemVos, tab);
		}
		
		private void RefreshItemListPanel()
		{
			var customizationProgress = _userDataModel.GetProgress().GetCustomizationProgress();
			
			// Every flag is recomputed from progress and LocalHistory, so this is correct after
			// any unlock, equip or seen change. Selection is matched by id, so a null-hat
			// selection leaves every item unselected.
			foreach (var itemVo in _customizationItemVos)
			{
				itemVo.isUnlocked = customizationProgress.IsHatUnlocked(itemVo.id);
				itemVo.isSelected = itemVo.id == _currentlySelectedItem.id;
				itemVo.isEquipped = itemVo.id == customizationProgress.GetCurrentUsedHatId();
				itemVo.isTaggedNew = LocalHistory.Instance.IsHatNewlyUnlocked(itemVo.id);
			}

			itemListPanel.Refresh();
		}

		private void RefreshSidebar(CharacterCustomizationItemVO item)
		{
			informationContainer.Configure(item, _contentService);
			
			// The share button is configured only when the sharing feature flag is on.
			if (_featureFlags.characterCustomizationSharing)
			{
				shareContainer.ConfigureShareButton(item);
			}
		}

		private void RefreshCharacterPreview(CharacterCustomizationItemVO item)
		{
			// A hat locked by progress leaves the preview unchanged, so the character keeps
			// whatever hat it showed before.
			if (item.IsLockedByProgress())
			{
				return;
			}

			if (string.IsNullOrEmpty(item.id))
			{
				_spineCharacterCustomization.ResetToNoHat();
			}
			else
			{
				StartCoroutine(ConfigureForHat(item.id));
			}
		}

		private IEnumerator ConfigureForHat(string hatId)
		{
			// Input stays blocked while the hat asset loads, so no other selection can start a
			// second load meanwhile.
			var token = _blockInputEngine.LockInput("load hat asset bundle");

			IAssetLoadOperation<HatDescriptionConfig> hatLoadOperation = _contentService.GetCharacterCustomizationContentLoader().LoadHatDescriptionConfig(hatId);

			yield return hatLoadOperation.Await();

			HatDescriptionConfig hatConfig = hatLoadOperation.GetResult();

			_blockInputEngine.UnlockInput(token);

			// The hat is applied only after input is unlocked again.
			_spineCharacterCustomization.ConfigureHat(hatConfig);
		}

		public override ModalSceneType ModalSceneType
		{
			get { return ModalSceneType.FullScreen; }
		}

		protected override Coroutine StartLoadingRoutine()
		{
			return StartCoroutine(LoadingRoutine());
		}

		protected override Coroutine StartSuspendAnimationRoutine()
		{
			return StartCoroutine(SuspendAnimationRoutine());
		}
		
		protected override Coroutine StartResumeAnimationRoutine()
		{
			return StartCoroutine(ResumeAnimationRoutine());
		}

		protected override void BeforeFadeOutLoadingScreenOnClose()
		{
			// Clearing the background and hiding the character happens before the loading screen
			// fades out on close.
			background.color = Color.clear;
			_spineCharacterCustomization.gameObject.SetActive(false);
		}

		protected override void OnDismiss()
		{
			StartCloseAnimation();
		}
		
		/// <summary>
		/// Each load is awaited in turn, and hat icons are fetched one at a time, so loading time
		/// grows with the number of hats. The character wrapper is set up and the list configured
		/// before SelectInitialHat, because that selection refreshes the panel and the preview.
		/// </summary>
		private IEnumerator LoadingRoutine()
		{
			//load spine character
			var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacterOperation(
				"Raccoon", 
				"RaccoonSpeech");
			yield return characterLoadOperation.Await();
			SpineCharacterWrapper character = characterLoadOperation.GetResult();
			
			//load hat ui descriptions
			var windowUiLoadOperation = _contentService.GetCharacterCustomizationContentLoader().LoadHatWindowUIDescriptionConfig();
			yield return windowUiLoadOperation.Await();
			HatWindowUIDescriptionConfig backgroundConfig = windowUiLoadOperation.GetResult();
			Sprite backgroundSprite = backgroundConfig.windowBackground;
			
			//load list of hat icons
			var hatIcons = new Dictionary<string, Sprite>(StringComparer.Ordinal);
			var customizationItems = _configService.GetConfig<CharacterCustomizationConfig>().GetSupportedCharacterCustomizationItems();
			foreach(CharacterCustomizationItem item in customizationItems)
			{
				string id = item.id;
				var loadHatIconOperation = _contentService.GetCharacterCustomizationContentLoader().LoadHatIconSprite(id);
				yield return loadHatIconOperation.Await();
				HatIconDescriptionConfig hatIconConfig = loadHatIconOperation.GetResult();
				hatIcons[id] = hatIconConfig.icon;
			}
			
			background.sprite = backgroundSprite;
			InitCustomizationItemVos(hatIcons);
			SetupCharacterWrapper(character);
				
			ConfigureItemListForTab(_customizationItemVos, CharacterCustomizationTabsPanel.Tab.All);
			SelectInitialHat(_hatIdToFocus);
			
			StartOpenAnimation();
			IsLoaded = true;
		}

		private IEnumerator SuspendAnimationRoutine()
		{
			suspendedOverlayImage.gameObject.SetActive(true);

			// The dialog stops taking input as soon as it is suspended, before the overlay fade
			// begins.
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;


			yield return TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0f, suspendedOverlayImage.DOFade(0f, 0.2f).From()) //Fade in
				.WaitForCompletion();
		}
		
		private IEnumerator ResumeAnimationRoutine()
		{
			// The fade-out leaves alpha at 0, so the original colour is saved here and restored on
			// completion; the next suspend's From() fade then ends at the right alpha again.
			var suspenderImageColor = suspendedOverlayImage.color;
			
			yield return TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0f, suspendedOverlayImage.DOFade(0f, 0.2f)) //Fade out
				.OnComplete(() =>
				{
					suspendedOverlayImage.gameObject.SetActive(false);
					suspendedOverlayImage.color = suspenderImageColor;
					
					// Input returns only once the fade-out completes.
					canvasGroup.interactable = true;
					canvasGroup.blocksRaycasts = true;
				})
				.WaitForCompletion();
		}

		private void StartOpenAnimation()
		{
			_spineCharacterCustomization.gameObject.SetActive(true);
			TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0f, characterContainer.DOLocalMoveX(-2500, 0.5f).SetEase(Ease.OutQuad).From());
		}

		private void StartCloseAnimation()
		{
			Sequence s = TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill();
			
			// Closing reverses the open motion, easing the container out to x = -2500 over 0.5
			// seconds.
			s.Insert(0f, characterContainer.DOLocalMoveX(-2500, 0.5f).SetEase(Ease.InQuad));

		}

		/// <summary>
		/// Only the preview changes; progress, selection and the list stay as they are.
		/// </summary>
		public void TutorialShowNoHatOnCharacter()
		{
			_spineCharacterCustomization.ResetToNoHat();
		}

		public void SelectItemInList(string id)
		{
			// Unknown ids are ignored. A match goes through the same path as a tap on the list,
			// including animation and tracking once a selection exists.
			var itemVo = _customizationItemVos.Find(v => v.id == id);

			if (itemVo != null)
			{
				HandleHatSelected(itemVo);
			}
		}
	}
}
