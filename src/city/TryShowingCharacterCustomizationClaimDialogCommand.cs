using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class TryShowingCharacterCustomizationClaimDialogCommand : BaseAsyncCommand
	{
		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		[Inject]
		protected ContentService _contentService;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected ITimedEventsService _timedEventsService;

		public UnityEngine.Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}

		/// <summary>
		/// Hats are unlocked from city progress before the unclaimed list is read, so hats from
		/// newly built monuments can appear in this same dialog.
		/// </summary>
		IEnumerator Run()
		{
			if (_featureFlags.characterCustomization && _contentService.HasHatsAvailable())
			{
				var customizationProgress = _userDataModel.GetProgress().GetCustomizationProgress();

				// Update the progress to some hats can be unlocked based on city progression
				UnlockHatsByLevelProgress(customizationProgress);

				var isFeatureUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CHARACTER_CUSTOMIZATION);

				var unclaimedHats = new List<string>(customizationProgress.GetUnclaimedHats());
				ReadOnlyCollection<string> unlockedHats = customizationProgress.GetUnlockedHat();

				// If for some reason the customization feature is not unlocked and there are no unclaimed hats, we can assume that the user did not see the customization tutorial
				if (!isFeatureUnlocked && unclaimedHats.Count == 0 && unlockedHats.Count != 0)
				{
					// Let's add a new claimed hat just to trigger the customization tutorial. We can choose whatever we want. So we choose the first one
					var firstHatId = unlockedHats[0];

					if (!String.IsNullOrEmpty(firstHatId))
					{
						unclaimedHats.Add(firstHatId);
					}
				}

				// An empty list is passed on as it is, and the next command then shows nothing.
				yield return _commandFactory.Get<ShowCharacterCustomizationAfterHatsUnlockCommand>().ExecuteAsync(unclaimedHats);
			}
		}

		private void UnlockHatsByLevelProgress(ICustomizationProgressReadonly customizationProgress)
		{
			var hatsToUnlock = new List<string>();
			var configList = _configService.GetConfig<CharacterCustomizationConfig>().GetSupportedCharacterCustomizationItems();
				
			// Filter them just to keep unlocked ones by the level
			var unlockedByLevelHats = configList.FindAll(i => i.unlockNode.IsValid());
				
			// We need to unlock them starting by the most recent ones.
			unlockedByLevelHats.Sort((x,y) => -1 * x.unlockNode.ToFormattedId().CompareTo(y.unlockNode.ToFormattedId()));

			// Ids are collected before any unlock runs, so IsHatUnlocked reflects the state from
			// before this pass.
			foreach (var item in unlockedByLevelHats)
			{
				if (IsMonumentBuilt(item.unlockNode) && !customizationProgress.IsHatUnlocked(item.id))
				{
					hatsToUnlock.Add(item.id);
				}
			}
			
			for (int i = 0; i < hatsToUnlock.Count; i++)
			{
				string hatId = hatsToUnlock[i];
				_commandFactory.Get<UnlockHatCommand>().Execute(hatId);
			}
			
			// The save runs even when no hat was unlocked.
			_commandFactory.Get<ForceSaveUserDataCommand>().Execute();
		}
		
		/// <summary>
		/// A monument counts as built once its city has a building progress entry for the node. A
		/// city with no progress gives false.
		/// </summary>
		private bool IsMonumentBuilt(NodePath nodePath)
		{
			var cityProgress = _userDataModel.GetProgress().GetCityProgress(nodePath.city);
			if (cityProgress != null)
			{
				return cityProgress.GetBuildingProgress(nodePath) != null;
			}

			return false;
		}
	}
}
