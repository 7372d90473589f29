/*
 * Runs the hat tutorial in the character customization dialog as a coroutine, only when the
 * feature flag is on, the hat is supported and hats are available. It opens the dialog and waits
 * for it to load and animate in. It then highlights the hat, selects it, bounces in the equip
 * button, highlights and presses that button, and waits for the dialog to be destroyed. Input is
 * locked during scripted pauses; if a condition fails, the coroutine ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using DG.Tweening;

namespace fenlevio.city
{
	public class CharacterCustomizationDialogTutorialFlowCommand : BaseAsyncCommand
	{
		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected ContentService _contentService;

		[Inject]
		protected MapUIModel _mapUIModel;

		public CharacterCustomizationDialogTutorialFlowCommand ()
		{
		}

		/// <summary>
		/// Callers can yield the returned Coroutine to wait for the whole flow.
		/// </summary>
		public Coroutine ExecuteAsync (string tutorialHat)
		{
			return _coroutineRunner.StartRoutine (Run(tutorialHat));
		}

		protected IEnumerator Run(string tutorialHat)
		{
			if(_featureFlags.characterCustomization && CharacterCustomizationLocalizationHelper.IsHatSupported(tutorialHat) && _contentService.HasHatsAvailable())
			{
				// Not awaited; the next command waits for the scene root to appear and hands it
				// back.
				_commandFactory.Get<ShowCharacterCustomizationDialogCommand>().ExecuteAsync();

				WaitForSceneToAppearCommand<CharacterCustomizationDialogRoot> waitForCustomizationDialogLoading = _commandFactory.Get<WaitForSceneToAppearCommand<CharacterCustomizationDialogRoot>>();
				yield return waitForCustomizationDialogLoading.ExecuteAsync();

				CharacterCustomizationDialogRoot customizationRoot = waitForCustomizationDialogLoading.LoadedSceneRoot;

				// Hidden as soon as the root exists, before IsLoaded turns true; the equip button
				// returns later through the scale tween.
				customizationRoot.informationContainer.animatedNameLabel.nameTextMesh.gameObject.SetActive(false);
				customizationRoot.informationContainer.animatedCustomizationButtonContainer.equipButton.gameObject.SetActive(false);

				while (!customizationRoot.IsLoaded)
				{
					yield return null;
				}

				customizationRoot.TutorialShowNoHatOnCharacter();
				customizationRoot.itemListPanel.ScrollToItem(tutorialHat);

				WaitForAnimatedSceneToAppearCommand<CharacterCustomizationDialogRoot> waitForCustomizationDialogAnimatedLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CharacterCustomizationDialogRoot>>();
				yield return waitForCustomizationDialogAnimatedLoading.ExecuteAsync();

				if(!_mapUIModel.IsUsingMapUI)
				{
					CityUIRoot cityRoot = SceneRoot.GetInstance<CityUIRoot>();
					cityRoot.characterCustomizationButton.gameObject.SetActive(true);
				}

				BlockInputToken token = _blockInputEngine.LockInput("scene build delay");
				// A real-time wait, so it runs even at time scale zero; input stays blocked for
				// these 0.5 seconds.
				yield return new WaitForSecondsRealtime(0.5f);
				_blockInputEngine.UnlockInput(token);

				RectTransform hatRectTransform = customizationRoot.itemListPanel.GetRectTransformOfHatSelectable(tutorialHat);
				IHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(hatRectTransform, customizationRoot.uiCamera);

				HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
					.SetupHighlightArea(highlightAreaProvider, 1.25f, HighlightShape.Circle)
					.SetupCharacter(CharacterType.Raccoon, LocaKeys.CUSTOMIZATION_customzation_tutorial_UI, CharacterSpeechPanelLocation.Middle)
					.SetupHand(new Vector2(0.7f, 0.3f), 0f)
					;

				// Yielding the highlight command means the flow resumes only after it completes.
				yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

				token = _blockInputEngine.LockInput("Show the change on the character and enable the equip button");

				customizationRoot.SelectItemInList(tutorialHat);
				customizationRoot.informationContainer.animatedCustomizationButtonContainer.buttonContainer.gameObject.SetActive(false);

				// The button container stays hidden for 2.5 real seconds after the hat is
				// selected, with input locked.
				yield return new WaitForSecondsRealtime(2.5f);

				customizationRoot.informationContainer.animatedCustomizationButtonContainer.buttonContainer.gameObject.SetActive(true);

				Sequence sequence = TweenFactory.UISequence();
				// The equip button grows from scale 0.2 to its current size in 0.5s with a bounce;
				// input unlocks once the tween completes.
				yield return sequence
				.Append(customizationRoot.informationContainer.animatedCustomizationButtonContainer.equipButton.transform.DOScale(0.2f, 0.5f)
					.SetEase(Ease.OutBounce).From())
				.WaitForCompletion();

				_blockInputEngine.UnlockInput(token);

				RectTransform equipButtonRectTransform = customizationRoot.informationContainer.animatedCustomizationButtonContainer.equipButton.transform as RectTransform;
				highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(equipButtonRectTransform, customizationRoot.uiCamera);

				highlightData = new HighlightAreaRoot.Data()
					.SetupHighlightArea(highlightAreaProvider, 1.15f, HighlightShape.RoundRect)
					.SetupCharacter(CharacterType.Raccoon, LocaKeys.CUSTOMIZATION_customzation_tutorial_equip, CharacterSpeechPanelLocation.Bottom)
					.SetupHandInCenter(0f)
					;

				yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

				// Presses equip for the player after the second highlight completes.
				customizationRoot.informationContainer.animatedCustomizationButtonContainer.equipButton.onClick.Invoke();

				// Relies on Unity's overloaded null check: the captured root equals null once its
				// object is destroyed, so this waits for the dialog to close.
				yield return new WaitWhile(()=>customizationRoot != null);
			}
		}
	}
}
