/*
 * Tutorial sequence that starts by disabling pinch zoom, focusing on a fixed level node and
 * playing a speech. It then highlights the whole resource bar panel while that bar's common, rare
 * and epic entries are highlighted individually. It ends with a closing speech and restores zoom.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	public class NewCityNoResourceTutorialCommand : BaseTutorialCommand
	{
		public NewCityNoResourceTutorialCommand()
		{
		}

		[Inject]
		protected ICityEngine _cityEngine;
		[Inject]
		protected AuxEnginesHolder _auxScenesHolder;

		protected override IEnumerator Run()
		{
			NodePath focusedNodePath = new NodePath(2, 1, 1);

			_cityEngine.SetPinchZoomEnabled(false);

			yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath);

			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Poodle, L.Format(LocaKeys.TUTORIAL_speech_paris_intro_1), new TutorialCharacter.Data(), true);

			// The resource bar belongs to an auxiliary engine reached through the holder, not to
			// the city engine.
			IResourceBarEngine resourceBarEngine = _auxScenesHolder.resourceBarEngine;

			Camera resourceBarCamera = resourceBarEngine.GetCamera();
			// The highlight area follows the resource bar panel's RectTransform, projected through
			// the resource bar engine's own camera rather than the city view.
			ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(resourceBarEngine.GetResourceBarPanel() .transform as RectTransform, resourceBarCamera);

			ResourceListPanel resourceList = resourceBarEngine.GetResourceBarPanel().resourceList;
			// These entry highlights last only while the popup is awaited and are stopped right
			// after it, for the same three types.
			resourceList.StartResourceHighlight(Resource.Type.Common);
			resourceList.StartResourceHighlight(Resource.Type.Rare);
			resourceList.StartResourceHighlight(Resource.Type.Epic);

			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(highlightAreaProvider, 1.1f, HighlightShape.RoundRect)
				.SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_popup_paris_intro, CharacterSpeechPanelLocation.Top)
				;

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			resourceList.StopResourceHighlight(Resource.Type.Common);
			resourceList.StopResourceHighlight(Resource.Type.Rare);
			resourceList.StopResourceHighlight(Resource.Type.Epic);

			// The closing speech overrides the character's idle animation id instead of using
			// default character data.
			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Poodle, L.Format(LocaKeys.TUTORIAL_speech_paris_intro_2), new TutorialCharacter.Data{
				IdleAnimationOverrideId = "idle_main_loop",
			}, false);

			_cityEngine.SetPinchZoomEnabled(true);
		}
	}
}
