/*
 * Shows a claim dialog for newly unlocked hats and then marks all of them as claimed. When the
 * feature flag is on, hats are available and the list is non-empty, it loads the first hat's icon
 * while input is blocked and shows the dialog. On ShowMe it either runs the tutorial and then
 * unlocks the feature, or opens the customization dialog directly. If any of those conditions
 * fails, nothing runs and the hats stay unclaimed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class ShowCharacterCustomizationAfterHatsUnlockCommand : BaseAsyncCommand
	{
		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		[Inject]
		protected ContentService _contentService;

		[Inject]
		protected UserDataModel _userDataModel;

		public UnityEngine.Coroutine ExecuteAsync(List<string> hatIds)
		{
			return _coroutineRunner.StartRoutine(Run(hatIds));
		}

		IEnumerator Run(List<string> hatIds)
		{
			// An empty list skips everything, including the claim transaction; hatIds[0] below
			// relies on this Count check.
			if (_featureFlags.characterCustomization && hatIds.Count > 0 && _contentService.HasHatsAvailable())
			{
				var isFeatureUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CHARACTER_CUSTOMIZATION);

				string hatId = hatIds[0];

				var blockingToken = _blockInputEngine.LockInput("load tutorial hat icon asset bundle");
				
				var hatLoadOperation = _contentService.GetCharacterCustomizationContentLoader().LoadHatIconSprite(hatId);
				yield return hatLoadOperation.Await();

				var hatIconDescriptionConfig = hatLoadOperation.GetResult();

				// Input stays locked for the whole icon load and is released before the dialog
				// appears.
				_blockInputEngine.UnlockInput(blockingToken);

				// Show a claiming dialog
				var itemClaimVO = new CharacterCustomizationClaimItemDialogRoot.ItemClaimVO
				{
					id = hatId,
					icon = hatIconDescriptionConfig.icon
				};
			
				// Show the claim dialog
				var showClaimDialogCommand = _commandFactory.Get<ShowModalDialogCommand<CharacterCustomizationClaimItemDialogRoot, CharacterCustomizationClaimItemDialogRoot.Result>>();
				yield return showClaimDialogCommand.ExecuteAsync(root => {
					root.Configure(itemClaimVO);

					// Hide the close button that is useless in this context, show it only if the feature is unlocked
					root.closeButton.gameObject.SetActive(isFeatureUnlocked);
				}, null);

				// Only the ShowMe result leads to the tutorial or the customization dialog; any
				// other result goes straight to claiming.
				if (showClaimDialogCommand.UserAction == CharacterCustomizationClaimItemDialogRoot.Result.ShowMe)
				{
					if (!isFeatureUnlocked)
					{
						// Start the tutorial, the customization dialog will be opened at the end of it
						yield return _commandFactory.Get<CharacterCustomizationDialogTutorialFlowCommand>().ExecuteAsync(hatId);
						// The unlock happens only after the tutorial has finished, so a later run
						// takes the direct-dialog branch instead.
						_commandFactory.Get<UnlockFeatureCommand>().Execute(UnlockableFeatures.CHARACTER_CUSTOMIZATION);
					}
					else
					{
						// Open the customization dialog immediately
						yield return _commandFactory.Get<ShowCharacterCustomizationDialogCommand>().ExecuteAsync(hatId);
					}
				}

				// Every id in hatIds is claimed, not just the one shown, and this runs whatever
				// the user chose in the dialog.
				_userDataModel.ModifyProgress(new ClaimHatTransaction(hatIds));
			}
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are left out at compile time
		/// unless SPIRIT_BUBBLES_CI is defined.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		void CI_CheckIfIgnoringTutorial()
		{
			if (DebugOptions.Instance.tutorialsToIgnore.Contains(Tutorials.CHARACTER_CUSTOMIZATION))
			{
				_commandFactory.Get<UnlockFeatureCommand>().Execute(UnlockableFeatures.CHARACTER_CUSTOMIZATION);
			}
		}
	}
}
