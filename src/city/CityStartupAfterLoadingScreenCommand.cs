using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	/// <summary>
	/// Runs the fixed order of results, reveals, rewards and auto-open dialogs after the loading
	/// screen. Each step waits for the previous one, so dialogs never overlap.
	/// </summary>
	public class CityStartupAfterLoadingScreenCommand : BaseAsyncCommand
	{
		[Inject] protected ContentService _contentService;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected CityModel _cityModel;
		[Inject] protected IBlockInputEngine _blockInputEngine;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected MapUIModel _mapUIModel;
		[Inject] protected ModalDialogModel _modalDialogModel;

		#region Startup

		public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
		{
			return StartCoroutine(Run(gameplayResultsParameters));
		}

		private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
		{
			//show gameplay results
			CityStartupGameplayResultsCommand showGameplayResultsCommand = _commandFactory.Get<CityStartupGameplayResultsCommand>();
			yield return showGameplayResultsCommand.ExecuteAsync(gameplayResultsParameters);

			//just continue to the map (and default city) when the results were displayed
			if (!showGameplayResultsCommand.ShouldInterruptRegularStartupSequence)
			{
				yield return _commandFactory.Get<CityStartupAutoOpenOfferTimedEventCommand>().ExecuteAsync();

				yield return _commandFactory.Get<TryShowArtChangeExplanationCommand>().ExecuteAsync();
				//cloud reavealing
				yield return _commandFactory.Get<CityStartupCloudRevealCommand>().ExecuteAsync();

				//gift
				yield return _commandFactory.Get<HandlePossibleGiftLinkResultsCommand>().ExecuteAsync();

				yield return _commandFactory.Get<CityStartupShowSoftUpdateAfterErrorCommand>().ExecuteAsync();

				//give out timed event rewards
				yield return _commandFactory.Get<CityStartupGiveUnclaimedTimedEventRewardsCommand>().ExecuteAsync();

				// Complete that Daily Challenge if ready
				yield return _commandFactory.Get<DailyChallengeHandleIfCompleteCommand>().ExecuteAsync();

				yield return _commandFactory.Get<CityStartupConcurrentPopupsCommand>().ExecuteAsnyc(gameplayResultsParameters);

				//go to other city after obstacle completion and hud floats
				yield return _commandFactory.Get<CityStartupGuideToOtherCityCommand>().ExecuteAsync();

				//takes a while so they get at the end of our startup
				_commandFactory.Get<TryIdentityFirstLoginOrSilentResignInCommand>().Execute();
				// Started without waiting since they take time and should not delay the dialogs
				// after them.
				_commandFactory.Get<CityStartupAlsanorNetworkCommand>().Execute();

				//character customization reset birthday
				if (_featureFlags.characterCustomization)
				{
					yield return _commandFactory.Get<TryShowingCharacterCustomizationClaimDialogCommand>().ExecuteAsync();
				}

				// Piggy Bank auto-open before the daily reward
				if (_featureFlags.piggyBank)
				{
					yield return _commandFactory.Get<AutoOpenPiggyBankDialogCommand>().ExecuteAsync();
				}

				//daily reward dialog
				yield return _commandFactory.Get<TryShowDailyRewardDialogCommand>().ExecuteAsync();

				// Open Map UI before Tutorial.
				yield return OpenMapUIRoutine();

				//tutorials or NEXT LEVEL HUD indicator
				yield return _commandFactory.Get<CityStartupTutorialsOrGoToNextLevelCommand>().ExecutyAsync(gameplayResultsParameters);

				//auto open timed events
				if (_featureFlags.autoOpenTimedEvent)
				{
					yield return _commandFactory.Get<CityStartupAutoOpenTimedEventInfoCommand>().ExecuteAsync();
				}

				//Coffee Rush reward
				if (_featureFlags.coffeeRush)
				{
					yield return _commandFactory.Get<CityStartupCoffeeRushRewardCommand>().ExecuteAsync();
					//Coffee Rush progression
					yield return _commandFactory.Get<CityStartupCoffeeRushProgressionCommand>().ExecuteAsync();

					//Coffee Rush info
					yield return _commandFactory.Get<CityStartupAutoOpenCoffeeRushInfoCommand>().ExecuteAsync();
				}

				// check everything about Quests
				if (_featureFlags.quests)
				{
					// The quest log is filled before the quest dialog decides whether to open.
					_commandFactory.Get<CityStartupCheckForQuestLogPopulationCommand>().Execute();
					yield return _commandFactory.Get<CityStartupAutoOpenQuestDialogCommand>().ExecuteAsync();
				}

				// check if we can unlock collections
				if (_featureFlags.collections)
				{
					// Collections are unlocked before the collections auto-open checks for
					// updates.
					_commandFactory.Get<UnlockNextCollectionSetsCommand>().Execute();
				}

				// Show collections update if needed
				yield return _commandFactory.Get<CityStartupCollectionsAutoOpenCommand>().ExecuteAsync();

				//missions
				yield return _commandFactory.Get<AutoOpenMissionsIfNeededCommand>().ExecuteAsync();

				// Increment daily deal city visits
				_commandFactory.Get<IncrementDailyDealCityVisitsCommand>().Execute();

				// Daily Deal don't clash with other tutorials
				yield return _commandFactory.Get<ShowDailyDealDialogIfPossibleCommand>().ExecuteAsync();
			}
			else
			{
				// Open Map UI before Tutorial.
				yield return OpenMapUIRoutine();
			}

			// Show central play button only, when rest of UI was made visible
			if (!_mapUIModel.IsUsingMapUI && _featureFlags.centralPlayButton && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CENTRAL_PLAY_BUTTON))
			{
				SceneRoot.GetInstance<CityUIRoot>().ShowCentralPlayButton();
			}

			//make sure the blocker is gone
			UnblockCityInput();
		}

		private IEnumerator OpenMapUIRoutine()
		{
			if (_mapUIModel.IsUsingMapUI)
			{
				// Hold the opening of the map til all dialogs are closed.
				while (_modalDialogModel.sceneRootStack.Count() > 0)
				{
					yield return null;
				}

				yield return _commandFactory.Get<OpenMapUIDuringCityStartupCommand>().ExecuteAsync();
			}
			else
			{
				// Keeps input locked for one more frame after the blocker object is destroyed.
				_blockInputEngine.LockInputOneFrame(); // after blocker command destroyed
			}
		}

		private static void UnblockCityInput()
		{
			var cityStartupInputBlockerRoot = SceneRoot.GetInstance<CityStartupInputBlockerRoot>();
			if (cityStartupInputBlockerRoot)
			{
				// Missing blocker is ignored, so calling this twice is harmless.
				GameObject.Destroy(cityStartupInputBlockerRoot.gameObject);
			}
		}

		#endregion Startup
	}
}
