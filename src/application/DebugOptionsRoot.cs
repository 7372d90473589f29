/*
 * A modal debug panel that ties inspector-assigned buttons and input fields to cheats and test
 * tools acting on the player's saved data. HandleAwake attaches the click handlers, hides some
 * elements outside production, shows free disk space and builds a row of extra buttons by cloning
 * a template panel. OnPostConstruct fills the coins, lives, day-counter and cities fields from the
 * user data model and writes each edit straight back through inventory or progress transactions.
 * Many handlers read config or current state, apply one or more transactions, run commands from
 * the command factory and then dispatch the city-load signal so the city reloads with the new
 * state. Dialog tools run as coroutines that wait for a modal list to close and then act on the
 * chosen item, while list-based buttons are told apart by their position in their list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;


using fenlevio.city;
using Resource = fenlevio.Resource;
using Alsanor.RawContent.Storage.DiskSpaceUtil;

namespace fenlevio.application
{
	public class DebugOptionsRoot : fenlevio.foundation.ModalSceneRoot
	{
		/// <summary>
		/// Services supplied by injection; handlers that touch them rely on injection having run
		/// before any button is clicked.
		/// </summary>
		[Inject]
		protected fenlevio.foundation.CommandFactory _commandFactory;
		[Inject]
		protected ApplicationSignals _applicationSignals;
		[Inject]
		protected ContentService _contentService;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected IVideoAdsService _videoAdsService;
		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected IGiftLinksService _giftLinkService;
		[Inject]
		protected IDateTimeService _dateTimeService;
		[Inject]
		protected AuxEnginesHolder _auxScenesHolder;

		/// <summary>
		/// Scene references assigned in the inspector; HandleAwake dereferences each of them with
		/// no null check, so an unassigned reference throws while wiring.
		/// </summary>
		public UnityEngine.UI.Button closeButton;
		public UnityEngine.UI.Button syncButton;
		public UnityEngine.UI.Button videoAdsButton;

		[Space]
		public UnityEngine.UI.Button showListOfLevelsButton;
		public UnityEngine.UI.Button showListOfBackgroundsButton;
		public UnityEngine.UI.Button showListOfCompanionsButton;
		public UnityEngine.UI.Button showLoadingScreensButton;
		public UnityEngine.UI.Button selectTutorialsToSkipButton;
		public UnityEngine.UI.Button showFeatureFlagsButton;
		public UnityEngine.UI.Button showAbTestsButton;
		public UnityEngine.UI.Button showQualityOptionsButton;
		public UnityEngine.UI.Button resetProgressButton;

		public UnityEngine.UI.InputField beatLevelsBranchField;
		public UnityEngine.UI.InputField beatLevelsFromField;
		public UnityEngine.UI.InputField beatLevelsToField;

		public UnityEngine.UI.InputField citiesUnlockedField;
		public UnityEngine.UI.InputField cityToGoToField;
		public UnityEngine.UI.Button goToCityButton;

		/// <summary>
		/// The clicked button's position in this list plus one is turned into a star count, so the
		/// first button means one star.
		/// </summary>
		public List<UnityEngine.UI.Button> beatLevelsButtons;

		/// <summary>
		/// Position in this list selects the resource: 1 gives Rare, 2 gives Epic and every other
		/// position, including 0, gives Common.
		/// </summary>
		public List<UnityEngine.UI.Button> resourceCheatsButtons;
		public Button allResourceCheatButton;
		/// <summary>
		/// Positions 0 to 4 map to the five timed reward types in HandleGiveTimedRewardButton;
		/// extra buttons only log a warning.
		/// </summary>
		public List<UnityEngine.UI.Button> timedRewardButtons;

		public InputField coinsField;
		public InputField livesField;
		public Button setLivesToZeroButton;
		public Button setCoinsToZeroButton;

		public Button showScreensButton;
		public Button showScreensFilterButton;

		public InputField dailyRewardsDayCounterField;
		public Button setDailyRewardsDayCounterToZeroButton;
		public Button resetDailyRewardsLastClaimTimeButton;

		public Button newDailyChallengeButton;
		public Button winDailyChallengeButton;
		public Button almostOverDailyChallengeButton;

		[Space]
		public Button showRateMeButton;

		public Button deleteDownloadedContentButton;
		public Button showDownloadedContentButton;
		public InputField fakeDiskSpaceField;
		public Text diskSpaceLabel;

		public InputField giftLinkCode;
		public Button giftLinkButton;

		public InputField socialPushReceiverSBSId;
		public Button socialPushButton;

		/// <summary>
		/// Template for the extra buttons: it is hidden and cloned once per entry in
		/// SetupGenericButtons, with each clone placed under the template's own parent.
		/// </summary>
		[Space]
		public DebugOptionsGenericButtonPanel genericButtonPanelPrefab;

		/// <summary>
		/// Hidden by HandleAwake in every environment other than production.
		/// </summary>
		public RectTransform[] elementsToHideInStaging;

		[Header("Collections")]
		public InputField unlockSetField;
		public Button completeJustThisSetButton;
		public Button completeSetsUpToButton;
		public Button fillSetButton;
		public Button completeActiveSetsButton;
		public Button resetCollectionsButton;
		public Button shitTonCollectablesButton;
		/// <summary>
		/// Each button's index is cast directly to CollectionsRarity, so list order must follow the
		/// enum order: button 0 is enum value 0.
		/// </summary>
		public List<Button> addCollectiblesButtons;

		/// <summary>
		/// Wires every fixed button to its handler, then sets up the disk-space section and the
		/// generated buttons; none of this reads the injected services.
		/// </summary>
		protected override void HandleAwake()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			syncButton.AddClickListener(HandleSyncButtonClicked);
			videoAdsButton.AddClickListener(HandleVideoAdsButtonClicked);
			showListOfLevelsButton.AddClickListener(HandleShowListOfLevelsButtonClicked);
			showListOfBackgroundsButton.AddClickListener(HandleShowListOfBackgroundsButtonClicked);
			showListOfCompanionsButton.AddClickListener(HandleShowListOfCompanionsButtonClicked);
			selectTutorialsToSkipButton.AddClickListener(HandleSelectTutorialsToSkipButtonClicked);
			showFeatureFlagsButton.AddClickListener(HandleShowFeatureFlagsButtonClicked);
			showAbTestsButton.AddClickListener(HandleShowAbTestsButtonClicked);
			showLoadingScreensButton.AddClickListener(HandleShowListOfLoadingScreensButtonClicked);
			showQualityOptionsButton.AddClickListener(HandleShowQualityOptionsButtonClicked);
			resetProgressButton.AddClickListener(HandleResetProgressButtonClicked);
			showScreensButton.AddClickListener(HandleShowScreensButtonClicked);
			showScreensFilterButton.AddClickListener(HandleShowScreensFilterButtonClicked);
			newDailyChallengeButton.AddClickListener(HandleNewDailyChallengeButtonClicked);
			winDailyChallengeButton.AddClickListener(HandleWinDailyChallengeButtonClicked);
			almostOverDailyChallengeButton.AddClickListener(HandleAlmostOverDailyChallengeButtonClicked);
			setLivesToZeroButton.AddClickListener(HandleSetLivesToZeroClicked);
			setCoinsToZeroButton.AddClickListener(HandleSetCoinsToZeroClicked);
			setDailyRewardsDayCounterToZeroButton.AddClickListener(HandleSetDailyRewardsDayCounterToZeroButtonClicked);
			resetDailyRewardsLastClaimTimeButton.AddClickListener(HandleResetDailyRewardsLastClaimTimeButtonClicked);
			showRateMeButton.AddClickListener(HandleShowRateMeButtonClicked);
			deleteDownloadedContentButton.AddClickListener(HandleDeleteDownloadedContentButtonClicked);
			showDownloadedContentButton.AddClickListener(HandleShowDownloadedContentButtonClicked);
			giftLinkButton.AddClickListener(HandleGiftLinkButtonClicked);
			socialPushButton.AddClickListener(HandleSocialPushButtonClicked);
			allResourceCheatButton.AddClickListener(HandleAllResourceCheatButtonClicked);

			completeJustThisSetButton.AddClickListener(HandleCompleteSetButtonClicked);
			completeSetsUpToButton.AddClickListener(HandleCompleteUpToSetButtonClicked);
			fillSetButton.AddClickListener(HandleFillMissingCollectiblesClicked);
			completeActiveSetsButton.AddClickListener(HandleCompleteAllActiveSetsClicked);
			resetCollectionsButton.AddClickListener(HandleResetCollectionsClicked);
			shitTonCollectablesButton.AddClickListener(HandleGiveShitTonCollectablesClicked);
			// Each closure captures its own copy of the loop button, so the handler receives the
			// button that was clicked and can find its position with IndexOf.
			foreach (Button b in addCollectiblesButtons)
			{
				Button lambdaButton = b;
				lambdaButton.onClick.AddListener( () =>
					{
						HandleAddCollectiblesButton(lambdaButton);
					} );
			}

			foreach (Button b in beatLevelsButtons)
			{
				Button lambdaButton = b;
				lambdaButton.onClick.AddListener( () =>
					{
						HandleBeatLevelsButton(lambdaButton);
					} );
			}

			foreach (UnityEngine.UI.Button b in resourceCheatsButtons)
			{
				UnityEngine.UI.Button lambdaButton = b;
				lambdaButton.onClick.AddListener( () =>
				{
					HandleGiveResourceButton(lambdaButton);
				} );
			}

			foreach (Button b in timedRewardButtons)
			{
				Button lambdaButton = b;
				lambdaButton.onClick.AddListener(() =>
				{
					HandleGiveTimedRewardButton(lambdaButton);
				});
			}

            // Hides these elements whenever the environment is not production.
            if (SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.PRODUCTION)
            {
                foreach (RectTransform r in elementsToHideInStaging)
                    r.gameObject.SetActive(false);
            }

            // Runs after the fixed buttons are wired; SetupGenericButtons hides the template
            // before cloning, so the clones are the only visible copies.
            SetupDownloadsDebugPanel();
            SetupGenericButtons();
		}

		/// <summary>
		/// Grants 70 unclaimed collectables in one click: 40 of rarity C and 10 each of R, E and L,
		/// each as its own progress transaction.
		/// </summary>
		private void HandleGiveShitTonCollectablesClicked()
		{
			_userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(CollectionsRarity.C, 40, _dateTimeService));
			_userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(CollectionsRarity.R, 10, _dateTimeService));
			_userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(CollectionsRarity.E, 10, _dateTimeService));
			_userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(CollectionsRarity.L, 10, _dateTimeService));
		}

		/// <summary>
		/// The typed index is exclusive: entering 3 registers and completes the sets at indices 0,
		/// 1 and 2; entering 0 does nothing.
		/// </summary>
		private void HandleCompleteUpToSetButtonClicked()
		{
			// int.Parse throws on empty or non-numeric text, so the field must hold a whole number
			// before the button is pressed.
			int setIndex = int.Parse(unlockSetField.text);
			CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();
			// Each set is registered before it is completed, so sets the player has not reached
			// yet can still be completed.
			for( int i = 0; i < setIndex; i++)
			{
				CollectionSet set = config.GetCollectionSetAtIndex(i);
				_userDataModel.ModifyProgress(new RegisterNewCollectionSetTransaction(set));
				_userDataModel.ModifyProgress(new CI_CompleteSetTransaction(set.id, true));
			}
		}

		/// <summary>
		/// Completes only the set at the typed index, passing true to the complete transaction,
		/// unlike the fill handler below which passes false.
		/// </summary>
		private void HandleCompleteSetButtonClicked()
		{
			int setIndex = int.Parse(unlockSetField.text);
			CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();
			CollectionSet set = config.GetCollectionSetAtIndex(setIndex);
			_userDataModel.ModifyProgress(new RegisterNewCollectionSetTransaction(set));
			_userDataModel.ModifyProgress(new CI_CompleteSetTransaction(set.id, true));
		}

		/// <summary>
		/// Same steps as completing a single set, but passes false to the complete transaction; the
		/// button label calls this filling the missing collectibles.
		/// </summary>
		private void HandleFillMissingCollectiblesClicked()
		{
			int setIndex = int.Parse(unlockSetField.text);
			CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();
			CollectionSet set = config.GetCollectionSetAtIndex(setIndex);
			_userDataModel.ModifyProgress(new RegisterNewCollectionSetTransaction(set));
			_userDataModel.ModifyProgress(new CI_CompleteSetTransaction(set.id, false));
		}

		/// <summary>
		/// Works from the active set ids held in progress and looks each one up by id in config,
		/// not by index.
		/// </summary>
		private void HandleCompleteAllActiveSetsClicked()
		{
			ICollectionsProgressReadonly collectionsProgress = _userDataModel.GetProgress().GetCollectionsProgress();
			CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();
			foreach (var collectionSetId in collectionsProgress.GetActiveSets())
			{
				CollectionSet set = config.GetCollectionSet(collectionSetId);
				_userDataModel.ModifyProgress(new RegisterNewCollectionSetTransaction(set));
				_userDataModel.ModifyProgress(new CI_CompleteSetTransaction(set.id, true));
			}
		}

		/// <summary>
		/// Adds two unclaimed collectables of the rarity picked by the button's list position; a
		/// button not in the list gives index -1 and is cast as is.
		/// </summary>
		private void HandleAddCollectiblesButton(Button sender)
		{
			int rarityIndex = addCollectiblesButtons.IndexOf(sender);
			CollectionsRarity rarity = (CollectionsRarity)rarityIndex;
			_userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(rarity, 2, _dateTimeService));
		}

		/// <summary>
		/// The order matters: collections are wiped first, the unlock command then opens the next
		/// sets from the empty state, and the city reload shows the result.
		/// </summary>
		private void HandleResetCollectionsClicked()
		{
			_userDataModel.ModifyProgress(new CI_ResetCollectionsTransaction());
			_commandFactory.Get<UnlockNextCollectionSetsCommand>().Execute();
			_applicationSignals.loadCitySignal.Dispatch(null);
		}

		private void HandleCloseButtonClicked()
		{
			Dismiss();
		}

		private void HandleSyncButtonClicked()
		{
			_applicationSignals.loadCitySignal.Dispatch(null);
		}

		/// <summary>
		/// Resets the ad caps by passing the caps' next scheduled reset time, read from the video
		/// ads inventory, to the reset transaction.
		/// </summary>
		private void HandleVideoAdsButtonClicked()
		{
			DateTime nextVideoAdTime = _userDataModel.GetInventory().GetVideoAdsInventory().GetNextVideoAdCapsResetTime();
			_userDataModel.ModifyInventory(new ResetVideoAdCapsTransaction(nextVideoAdTime));
		}

		/// <summary>
		/// Each field below is filled from current data, then a value-changed listener writes every
		/// keystroke back, so typing 120 sets 1, then 12, then 120.
		/// </summary>
		public override void OnPostConstruct()
		{
			coinsField.text = _userDataModel.GetInventory().GetCoins().ToString();
			// When the text does not parse, such as an empty field or a lone minus sign, the
			// current coin count is written back, leaving the value unchanged.
			coinsField.onValueChanged.AddListener((string value) =>
			{
				int intValue;
				if (!int.TryParse(value, out intValue))
				{
					intValue = _userDataModel.GetInventory().GetCoins();
				}

				_userDataModel.ModifyInventory(new SetCoinsTransaction(intValue));
			});

			livesField.text = _userDataModel.GetInventory().GetLivesModel().GetLives().ToString();
			// Sets lives, then, unless the lives config reports the model as full, recomputes the
			// next refill time from the current UTC time so the refill timer restarts.
			livesField.onValueChanged.AddListener((string value) =>
			{
				int currentLivesValue = _userDataModel.GetInventory().GetLivesModel().GetLives();
				int intValue = 0;
				if (!int.TryParse(value, out intValue))
				{
					intValue = currentLivesValue;
				}

				_userDataModel.ModifyInventory(new SetLivesTransaction(intValue));

				LivesConfig livesConfig = _configService.GetConfig<LivesConfig>();
				ILivesModelReadonly livesModel = _userDataModel.GetInventory().GetLivesModel();
				// The check runs on the model read after the set, so it sees the new lives count
				// and not the old one.
				if (!livesConfig.IsFull(livesModel))
				{
					DateTime nowUtcTime = _dateTimeService.Now(DateTimeType.Utc);
					DateTime nextIncrementTime = _commandFactory.Get<CalculateNextLivesIncrementTime>().Execute(nowUtcTime);
					_userDataModel.ModifyInventory(new SetNextIncrementLivesTimeTransaction(nextIncrementTime));
				}
			});

			int dayCounter = _userDataModel.GetInventory().GetDailyRewardsInventory().GetDayCounter();
			dailyRewardsDayCounterField.text = dayCounter.ToString();
			// Any change to the day counter also clears the last claim time, so the new counter is
			// paired with a reset claim time.
			dailyRewardsDayCounterField.onValueChanged.AddListener((string value) =>
			{
				int intValue;
				if (!int.TryParse(value, out intValue))
				{
					intValue = _userDataModel.GetInventory().GetDailyRewardsInventory().GetDayCounter();
				}

				_userDataModel.ModifyInventory(new SetDailyRewardsDayCounterTransaction(intValue));
				_userDataModel.ModifyInventory(new ResetDailyRewardsLastClaimTimeTransaction());
			});


			int citiesUnlocked = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
			citiesUnlockedField.text = citiesUnlocked.ToString();
			// Besides storing the count, unlocks time-locked content at node path (count, 1, 0),
			// built from the typed number.
			citiesUnlockedField.onValueChanged.AddListener((string value) =>
			{
				int intValue = 0;
				if (!int.TryParse(value, out intValue))
				{
					intValue = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
				}

				_userDataModel.ModifyProgress(new SetCitiesUnlockedTransaction(intValue));
				_commandFactory.Get<UnlockTimeLockedContentCommand>().Execute(new city.NodePath(intValue, 1,0));
			});

			int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			cityToGoToField.text = currentCity.ToString();
			// Unlike the other fields, this applies only on click; text that does not parse leaves
			// progress untouched instead of writing back the current city.
			goToCityButton.AddClickListener(() =>
			{
				int intValue = 0;
				if (!int.TryParse(cityToGoToField.text, out intValue))
				{
					return;
				}

				_userDataModel.ModifyProgress(new SetCurrentCityTransaction(intValue));
				_commandFactory.Get<SelectCurrentCityContentCommand>().Execute();
				_applicationSignals.loadCitySignal.Dispatch(null);
			});

			// Only logs each video ads status update to the console.
			_videoAdsService.VideoAdsStatusUpdatedSignal.AddListener((VideoAdsService.State state) =>
			{
				Debug.Log(state);
			});
		}

		void HandleShowListOfLevelsButtonClicked()
		{
			StartCoroutine(ShowListOfLevelsRoutine());
		}

		/// <summary>
		/// Runs as a coroutine so it can wait for the list dialog to close before reading which
		/// level was picked.
		/// </summary>
		IEnumerator ShowListOfLevelsRoutine()
		{
			ICityContentListing cityContent = _contentService.GetCurrentCityContent();
			List<string> listOfLevels = cityContent.GetLevels();
			// The current city's levels come first and the additional levels are appended after
			// them, in the order each source returns them.
			listOfLevels.AddRange(_contentService.ListAdditionalLevels());

			var command = _commandFactory.Get<ShowModalDialogCommand<GenericListRoot, GenericListRoot.UserAction>>();
			yield return command.ExecuteAsync((root) => { root.Configure(listOfLevels); });

			string selectedLevel = command.UserAction.selectedItem;
			// A null selection means the dialog closed with nothing picked, so no level is
			// started.
			if (selectedLevel != null)
			{
				GameplayStartParameters startParameters = new GameplayStartParameters();
				startParameters.levelName = selectedLevel;
				// Debug launches ask for round tracking to be suppressed through the start
				// parameters.
				startParameters.suppressRoundTracking = true;

				_applicationSignals.loadGameplaySignal.Dispatch(startParameters);
			}
		}

		void HandleShowListOfBackgroundsButtonClicked()
		{
			List<string> listOfBackgrounds = DebugBackgroundOverrides.GetAllBackgrounds(_contentService.GetWorldCities());
			string playerPrefKey = "PLAYER_PREFS_BACKGROUND_OVERRIDE";
			StartCoroutine(ShowListOfOverridesRoutine(listOfBackgrounds, playerPrefKey));
		}

		void HandleShowListOfCompanionsButtonClicked()
		{
			List<string> listOfCompanions = DebugCompanionOverrides.GetAllCompanions(_contentService);
			string playerPrefKey = "PLAYER_PREFS_COMPANION_OVERRIDE";
			StartCoroutine(ShowListOfOverridesRoutine(listOfCompanions, playerPrefKey));
		}

		void HandleShowListOfLoadingScreensButtonClicked()
		{
			List<string> listOfLoadingScreens = DebugLoadingScreensOverrides.GetCityLoadingScreens(_contentService.GetCurrentCityContent());
			string playerPrefKey = "PLAYER_PREFS_LOADING_SCREEN_OVERRIDE";
			StartCoroutine(ShowListOfOverridesRoutine(listOfLoadingScreens, playerPrefKey));
		}

		/// <summary>
		/// Shared by the background, companion and loading-screen pickers; only the option list and
		/// the player-prefs key differ between them.
		/// </summary>
		IEnumerator ShowListOfOverridesRoutine(List<string> overrideOptions, string playerPrefKey)
		{
			// Index 0 becomes "No Override", shifting every real option up by one; list position
			// minus one is the stored override id.
			overrideOptions.Insert(0, "No Override");

			// A stored id of 2 maps to list index 3 and is marked " (Current)"; a stored -1 maps
			// to index 0, "No Override".
			int currentOverrideIndexInList = DebugOverrideHelper.GetPlayerPrefOverride(playerPrefKey) + 1;
			// Stored ids that fall outside the current list get no marker instead of throwing.
			if (currentOverrideIndexInList >= 0 && currentOverrideIndexInList < overrideOptions.Count)
			{
				overrideOptions[currentOverrideIndexInList] = overrideOptions[currentOverrideIndexInList] + " (Current)";
			}

			var command = _commandFactory.Get<ShowModalDialogCommand<GenericListRoot, GenericListRoot.UserAction>>();
			yield return command.ExecuteAsync((root) => { root.Configure(overrideOptions); });

			string selectedOverride = command.UserAction.selectedItem;
			if (selectedOverride != null)
			{
				// The search runs on the list already carrying the " (Current)" suffix, so picking
				// the marked entry still finds its index.
				int selectedOverrideIndex = overrideOptions.FindIndex(i => i == selectedOverride);
				if (selectedOverrideIndex != -1)
				{
					// Picking index 3 stores id 2; picking "No Override" at index 0 stores -1.
					int overrideId = selectedOverrideIndex - 1;
					DebugOverrideHelper.SetPlayerPrefOverride(playerPrefKey, overrideId);
				}
			}
		}

		void HandleSelectTutorialsToSkipButtonClicked()
		{
			StartCoroutine(ShowTutorialsRootRoutine());
		}

		IEnumerator ShowTutorialsRootRoutine()
		{
			yield return _commandFactory.Get<ShowModalDialogCommand<DebugOptionsTutorialsRoot>>().ExecuteAsync();
		}

		void HandleShowFeatureFlagsButtonClicked()
		{
			_commandFactory.Get<ShowModalDialogCommand<DebugOptionsFeatureFlagsRoot>>().ExecuteAsync();
		}

		void HandleShowAbTestsButtonClicked()
		{
			_commandFactory.Get<ShowModalDialogCommand<DebugOptionsABTestsRoot>>().ExecuteAsync();
		}

		void HandleShowQualityOptionsButtonClicked()
		{
			StartCoroutine(HandleShowQualityOptionsButtonClickedRoutine());
		}

		/// <summary>
		/// Waits for the quality dialog to close, then runs the setup command so the chosen options
		/// take effect.
		/// </summary>
		IEnumerator HandleShowQualityOptionsButtonClickedRoutine()
		{
			yield return _commandFactory.Get<ShowModalDialogCommand<DebugOptionsQualityOptionsRoot>>().ExecuteAsync();
			_commandFactory.Get<SetupQualityOptionsCommand>().Execute();
		}

		void HandleResetProgressButtonClicked()
		{
		}

		void HandleBeatLevelsButton(Button sender)
		{
			int city = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();

			int branch = int.Parse(beatLevelsBranchField.text);
			int from = int.Parse(beatLevelsFromField.text);
			int to = int.Parse(beatLevelsToField.text);
			int stars = beatLevelsButtons.IndexOf(sender) + 1;
		}

		protected override bool HandleBackButton()
		{
			HandleCloseButtonClicked();
			return true;
		}

		/// <summary>
		/// Grants 1000 of the chosen resource through the standard reward-claim command, tagged
		/// with the source "debug_panel".
		/// </summary>
		void HandleGiveResourceButton(Button sender)
		{
			Resource.Type resource = Resource.Type.Common;

			int index = resourceCheatsButtons.IndexOf(sender);
			// Only positions 1 and 2 change the type; position 0 and any other index keep the
			// Common default.
			switch(index)
			{
				case 1:
					resource = Resource.Type.Rare;
					break;
				case 2:
					resource = Resource.Type.Epic;
					break;
				default:
					break;
			}
			RewardItemConfig rewardItem = new RewardItemConfig
			{
				type = RewardItemTypeHelper.FromResourceType(resource).ToString(),
				amount = 1000
			};

			var claimData = new ClaimRewardItemTrackingData();
			_commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItem, "debug_panel", String.Empty, false, ref claimData);
		}

		/// <summary>
		/// Grants 99999 of each of the three resource types in a single claim call.
		/// </summary>
		private void HandleAllResourceCheatButtonClicked()
		{
			var rewardItems = new List<RewardItemConfig>()
				{
					new RewardItemConfig
					{
						type = RewardItemType.CommonResource.ToString(),
						amount = 99999
					},
					new RewardItemConfig
					{
						type = RewardItemType.RareResource.ToString(),
						amount= 99999
					},
					new RewardItemConfig
					{
						type = RewardItemType.EpicResource.ToString(),
						amount = 99999
					},
				};
			var claimData = new ClaimRewardItemTrackingData();
			_commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItems, "debug_panel", String.Empty, false, ref claimData);
		}

		/// <summary>
		/// Adds five minutes of the timed reward picked by the button's position.
		/// </summary>
		void HandleGiveTimedRewardButton(Button sender)
		{
			TimedRewardType rewardType;

			int index = timedRewardButtons.IndexOf(sender);
			switch(index)
			{
				case 0:
					rewardType = TimedRewardType.BoosterMagnet;
					break;
				case 1:
					rewardType = TimedRewardType.BoosterFireball;
					break;
				case 2:
					rewardType = TimedRewardType.BoosterBomb;
					break;
				case 3:
					rewardType = TimedRewardType.DoubleResources;
					break;
				case 4:
					rewardType = TimedRewardType.DoubleCoins;
					break;
				// An index outside 0 to 4, such as -1 for an unlisted button, logs a warning and
				// falls back to None so nothing is granted.
				default:
					SBDebug.LogWarning("button index is out of range for timed reward types", index.ToString());
					rewardType = TimedRewardType.None;
					break;
			}

			if (rewardType != TimedRewardType.None)
			{
				_commandFactory.Get<ClaimTimedRewardCommand>().Execute(reward: rewardType, timeAdded: TimeSpan.FromMinutes(5));
			}
		}

		void HandleShowScreensButtonClicked()
		{
			_applicationSignals.loadListOfScreensSignal.Dispatch();
		}

		void HandleShowScreensFilterButtonClicked()
		{
			_commandFactory.Get<ShowModalDialogCommand<DebugOptionsListOfScreensFilterRoot>>().ExecuteAsync();
		}

		void HandleScreenshotBackgroundsButtonClicked()
		{
			_commandFactory.Get<ShowModalDialogCommand<DebugOptionsLevelBackgroundsScreenshotterRoot>>().ExecuteAsync();
		}

		void HandleNewDailyChallengeButtonClicked()
		{
			_userDataModel.ModifyInventory(new SetDailyChallengeTransaction(_commandFactory.Get<SetupNewDailyChallengeModelCommand>().Execute()));
			_applicationSignals.loadCitySignal.Dispatch(null);
		}

		/// <summary>
		/// Ensures a daily challenge is active at local time, creating a new one if needed, then
		/// empties its remaining nodes in place before reloading the city.
		/// </summary>
		void HandleWinDailyChallengeButtonClicked()
		{
			if (!_userDataModel.GetInventory().GetDailyChallengeInventory().IsActive(_dateTimeService.Now(DateTimeType.Local)))
			{
				_userDataModel.ModifyInventory(new SetDailyChallengeTransaction(_commandFactory.Get<SetupNewDailyChallengeModelCommand>().Execute()));
			}
			IDailyChallengeInventoryReadonly challenge = _userDataModel.GetInventory().GetDailyChallengeInventory();
			challenge.GetRemainingNodes().Clear();
			_applicationSignals.loadCitySignal.Dispatch(null);
		}

		/// <summary>
		/// Ensures an active challenge, then moves its refresh time to one minute after local now
		/// so its expiry can be seen quickly.
		/// </summary>
		void HandleAlmostOverDailyChallengeButtonClicked()
		{
			DateTime now = _dateTimeService.Now(DateTimeType.Local);
			if (!_userDataModel.GetInventory().GetDailyChallengeInventory().IsActive(now))
			{
				_userDataModel.ModifyInventory(new SetDailyChallengeTransaction(_commandFactory.Get<SetupNewDailyChallengeModelCommand>().Execute()));
			}
			_userDataModel.ModifyInventory(new SetDailyChallengeRefreshTimeTransaction(now.AddMinutes(1)));
			_applicationSignals.loadCitySignal.Dispatch(null);
		}

		/// <summary>
		/// Changing the text fires the lives field's value-changed listener from OnPostConstruct,
		/// which writes the zero; the coins and day-counter setters below rely on their listeners
		/// the same way.
		/// </summary>
		void HandleSetLivesToZeroClicked()
		{
			livesField.text = "0";
		}

		void HandleSetCoinsToZeroClicked()
		{
			coinsField.text = "0";
		}

		void HandleSetDailyRewardsDayCounterToZeroButtonClicked()
		{
			dailyRewardsDayCounterField.text = "0";
		}

		void HandleResetDailyRewardsLastClaimTimeButtonClicked()
		{
			_userDataModel.ModifyInventory(new ResetDailyRewardsLastClaimTimeTransaction());
		}

		void HandleShowRateMeButtonClicked()
		{
			_commandFactory.Get<ShowRateMeDialogCommand>().ExecuteAsync();
		}

		/// <summary>
		/// TimeSpan(0, 3, 0) is zero hours, three minutes and zero seconds.
		/// </summary>
		void HandleAddInfiniteLivesButtonClicked()
		{
			_commandFactory.Get<GiveUnlimitedLivesTimeCommand>().Execute(
				time: new System.TimeSpan(0, 3, 0),
				source: "debug_panel");
        }
        /// <summary>
        /// This and the handlers below have no inspector button of their own; they are reached
        /// through the generated buttons made in SetupGenericButtons.
        /// </summary>
        void HandleTimedEventsButtonClicked()
        {
            _commandFactory.Get<ShowModalDialogCommand<DebugOptionsTimedEventsRoot>>().ExecuteAsync();
        }

        void HandleResetDailyDealButtonClicked()
		{
			_userDataModel.ModifyProgress(new CI_ResetDailyDealStateTransaction());
		}

		void HandleFyberTestingSuite()
		{
			FyberPlugin.IntegrationAnalyzer.ShowTestSuite();
		}

		/// <summary>
		/// Each press shifts server time one day from its current value, so two presses move it two
		/// days; the next handler moves it back the same way.
		/// </summary>
		void HandleAdvanceServerTime()
		{
			_dateTimeService.SetServerTime(_dateTimeService.Now(DateTimeType.Server).AddDays(1));
		}
		void HandleDevanceServerTime()
		{
			_dateTimeService.SetServerTime(_dateTimeService.Now(DateTimeType.Server).AddDays(-1));
		}
		void HandleResetCoffeeRush()
		{
			_userDataModel.ModifyProgress(new CI_ResetCoffeeRushTransaction());
		}
		void HandleIncreaseCoffeeRushLevel()
		{
			_userDataModel.ModifyProgress(new IncrementCoffeeRushBeatenLevelsTransaction());
		}

		void HandleStartCoffeeRushQualification()
		{
			_userDataModel.ModifyProgress(new CI_SetToCoffeeRushQualificationTransaction(_dateTimeService, _configService.GetConfig<CoffeeRushConfig>()));
		}
		void HandleStartCoffeeRush()
		{
			_userDataModel.ModifyProgress(new CI_SetToCoffeeRushTransaction(_dateTimeService, _configService.GetConfig<CoffeeRushConfig>()));
		}

		void HandleAddExtraShotsPackage()
		{
			_userDataModel.ModifyInventory(new AddExtraShotsPackageTransaction(1));
		}

        /// <summary>
        /// Bumps the city-visit count first, then asks the dialog command, which decides itself
        /// whether the dialog can be shown.
        /// </summary>
        void HandleShowDailyDealDialog()
        {
            _commandFactory.Get<IncrementDailyDealCityVisitsCommand>().Execute();
			_commandFactory.Get<ShowDailyDealDialogIfPossibleCommand>().ExecuteAsync();
        }

		/// <summary>
		/// Opens the quest dialog with the current quest progress and config; its result is not
		/// read.
		/// </summary>
		void HandleShowQuestProgressDialog()
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			IQuestProgressReadonly questProgress = progress.GetQuestProgress();
			QuestConfig questConfig = _configService.GetConfig<QuestConfig>();

			var command = _commandFactory.Get<ShowModalDialogCommand<QuestProgressDialogRoot, QuestProgressDialogRoot.Result>>();
			command.ExecuteAsync((root) => { root.Configure(questProgress, questConfig); });
		}

		void HandleCompleteQuestEasy()
		{
			_userDataModel.ModifyProgress(new CI_CompleteQuest(QuestDifficulty.Easy));
		}

		void HandleCompleteQuestMedium()
		{
			_userDataModel.ModifyProgress(new CI_CompleteQuest(QuestDifficulty.Medium));
		}

		void HandleCompleteQuestHard()
		{
			_userDataModel.ModifyProgress(new CI_CompleteQuest(QuestDifficulty.Hard));
		}

		/// <summary>
		/// Collects the daily challenge in the inventory, then refreshes the resource bar's
		/// challenge panel so the change shows.
		/// </summary>
		void HandleFinishDailyLlama()
		{
			IResourceBarEngine _resourceBarEngine = _auxScenesHolder.resourceBarEngine;
			_userDataModel.ModifyInventory(new CollectDailyChallengeTransaction());
			_resourceBarEngine.RefreshDailyChallengePanel();
		}

		//
		// DEBUG DOWNLOADS PANEL
		//
		void SetupDownloadsDebugPanel()
		{
			// Shows free disk space in decimal megabytes, appended on a new line below the label's
			// existing text.
			ulong diskSize = DiskSpaceUtil.GetFreeDiskSpace();
			// Integer division drops the remainder: 2,500,999,999 bytes shows as 2500 MB.
			ulong diskSizeMBs = diskSize / (ulong)(1000 * 1000);
			diskSpaceLabel.text = diskSpaceLabel.text + "\n" + diskSizeMBs.ToString() + " MB";

			// The fake value is kept in bytes and shown in megabytes, so 500,000,000 appears as
			// 500.
			fakeDiskSpaceField.text = (DebugOptions.Instance.fakeDiskFreeValue / (1000 * 1000)).ToString();
			fakeDiskSpaceField.onValueChanged.AddListener((string value) =>
			{
				ulong mbs;
				// Text that does not parse, including a minus sign or an empty field, leaves the
				// fake value as it was; 500 stores 500,000,000.
				if (ulong.TryParse(value, out mbs))
				{
					DebugOptions.Instance.fakeDiskFreeValue = mbs * 1000 * 1000;
				}
			});
		}

		void HandleDeleteDownloadedContentButtonClicked()
		{
			CDNService.Instance.CI_DeleteDownloads();
		}

		void HandleShowDownloadedContentButtonClicked()
		{
			_commandFactory.Get<ShowModalDialogCommand<DebugOptionsAssetBundlesRoot>>().ExecuteAsync();
		}

		void HandleGiftLinkButtonClicked()
		{
			_giftLinkService.CI_TestGiftLink(giftLinkCode.text);
		}

		void HandleSocialPushButtonClicked()
		{
			_commandFactory.Get<SendTestSocialPushNotificationCommand>().Execute(socialPushReceiverSBSId.text);
		}

		/// <summary>
		/// Clones the template panel, labels it and wires its click handler; each clone goes under
		/// the template's parent after the earlier ones, so call order sets the button order.
		/// </summary>
		void AddGenericButton(string title, System.Action clickHandler)
		{
			var buttonPanel = GameObject.Instantiate(genericButtonPanelPrefab);
			// Passing false keeps the template's local layout values instead of preserving world
			// position.
			buttonPanel.transform.SetParent(genericButtonPanelPrefab.transform.parent, false);
			// The template is inactive when cloned, so each clone starts inactive and must be
			// switched on here.
			buttonPanel.gameObject.SetActive(true);

			buttonPanel.label.text = title;
			buttonPanel.button.AddClickListener(clickHandler);
		}
		/// <summary>
		/// The calls below fix both the set of extra buttons and their order in the panel.
		/// </summary>
		void SetupGenericButtons()
		{
			// Hidden first so that only the clones, not the template itself, appear as usable
			// buttons.
			genericButtonPanelPrefab.gameObject.SetActive(false);

			AddGenericButton("3 mins infinite lives", HandleAddInfiniteLivesButtonClicked);
			AddGenericButton("Screenshot backgrounds", HandleScreenshotBackgroundsButtonClicked);
			AddGenericButton("Timed Events", HandleTimedEventsButtonClicked);
			AddGenericButton("Reset daily deal", HandleResetDailyDealButtonClicked);
			AddGenericButton("Fyber test suite", HandleFyberTestingSuite);

			AddGenericButton("Server time +1day", HandleAdvanceServerTime);
			AddGenericButton("Server time -1day", HandleDevanceServerTime);

			AddGenericButton("Start coffee rush qualification", HandleStartCoffeeRushQualification);
			AddGenericButton("Start coffee rush with coffee", HandleStartCoffeeRush);
			AddGenericButton("Increase coffee rush level", HandleIncreaseCoffeeRushLevel);
			AddGenericButton("Reset coffee rush", HandleResetCoffeeRush);

			AddGenericButton("Add Extra Shots Package", HandleAddExtraShotsPackage);

			AddGenericButton("Show Daily Deal Dialog", HandleShowDailyDealDialog);
			AddGenericButton("Show Quest Progress Dialog", HandleShowQuestProgressDialog);
			AddGenericButton("Complete Quest Easy", HandleCompleteQuestEasy);
			AddGenericButton("Complete Quest Medium", HandleCompleteQuestMedium);
            AddGenericButton("Complete Quest Hard", HandleCompleteQuestHard);

            AddGenericButton("Finish Daily Llama", HandleFinishDailyLlama);
            AddGenericButton("Reset GDPR consent", Alsanor.Legal.Terms.DebugReset);
        }
    }
}
