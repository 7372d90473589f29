/*
 * Closes the city tutorial and sends the player to the world hub. After an outro speech and ship
 * sequence, it enables the world hub button and highlights that button in whichever UI layout is
 * active. It then plays a click sound, records a fixed monument as last revealed, sets up the
 * loading screen for the newspaper scene and dispatches the world hub load with its tutorial flag.
 * The map-UI branch has to open a tab to reach the button, while the city-UI branch reads it
 * directly.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class WorldHubAfterMonumentTutorialCommand : BaseTutorialCommand
	{
		[Inject]
		protected CitySignals _citySignals;
		[Inject]
		protected ApplicationSignals _applicationSignals;
		[Inject]
		protected ICityEngine _cityEngine;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected LoadingScreenModel _loadingScreenModel;
		[Inject]
		protected MapUIModel _mapUIModel;
		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		public WorldHubAfterMonumentTutorialCommand()
		{
		}

		protected override IEnumerator Run()
		{
			_cityEngine.SetPinchZoomEnabled(false);

			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.SeaLion, L.Format(LocaKeys.TUTORIAL_speech_city_outro_1), new TutorialCharacter.Data()
				, true);
			yield return _commandFactory.Get<ShowPigeonShipOutroCommand>().ExecuteAsync();
			// The button is enabled before either branch highlights it.
			_citySignals.toUI.setWorldHubButtonEnabledSignal.Dispatch(true);

			if(_mapUIModel.IsUsingMapUI)
			{
				// Input is locked while the Extras tab opens and is released afterwards, whether
				// or not the map UI root was found.
				BlockInputToken blockToken = _blockInputEngine.LockInput("Open extras button tab for world map tutorial");
				MapUIRoot mapUIRoot = SceneRoot.GetInstance<MapUIRoot>();
				ExtrasMapUITabContent content = null;
				if(mapUIRoot)
				{
					yield return mapUIRoot.OpenTab(MapUIRoot.Tab.Extras);
					content = mapUIRoot.GetContent<ExtrasMapUITabContent>();
				}
				_blockInputEngine.UnlockInput(blockToken);

				// If the root or its content is missing, the highlight is skipped and the flow
				// goes straight on to the load.
				if(content)
				{
					RectTransform worldHubButtonRectTransform = content.worldmapButton.transform as RectTransform;
					ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(worldHubButtonRectTransform, mapUIRoot.uiCamera);
					HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
						.SetupHighlightArea(highlightAreaProvider, 1.1f, HighlightShape.RoundRect)
						.SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_popup_city_outro, CharacterSpeechPanelLocation.Top)
						.SetupHandInCenter()
						;

					yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
				}
			}
			else
			{
				// Here the world button sits directly on the city UI root and is highlighted as a
				// circle with the popup in the middle.
				CityUIRoot cityUIRoot = SceneRoot.GetInstance<CityUIRoot>();

				RectTransform worldHubButtonRectTransform = cityUIRoot.worldButton.transform as RectTransform;
				ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(worldHubButtonRectTransform, cityUIRoot.uiCamera);
				HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
					.SetupHighlightArea(highlightAreaProvider, 1.1f, HighlightShape.Circle)
					.SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_popup_city_outro, CharacterSpeechPanelLocation.Middle)
					.SetupHandInCenter()
					;

				yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
			}

			_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);

			_commandFactory.Get<UpdateLastRevealedMonumentCommand>().Execute(new NodePath(2, 1, 10));

			// Load the newspaper scene
			_loadingScreenModel.nextLoadingSceneUseNewsPaper = true;
			// Both loading-screen fields are set before the world hub load signal below is
			// dispatched.
			_loadingScreenModel.nextLoadingArtSceneName = "NewsPaper_Teaser";

			_applicationSignals.loadWorldHubSignal.Dispatch(new WorldHubStartParameter(WorldHubStartParameter.Type.ShouldShowWorldHubTutorial));
		}
	}
}
