/*
 * Monument tutorial. With pinch zoom disabled, it focuses on a fixed building node and plays an
 * introductory speech. It then highlights the monument with a character popup and a hand, and
 * finally runs the monument selection for that node. Each yielded command completes before the
 * next starts, and funnel steps are logged between them without waiting.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	public class MonumentsTutorialCommand : BaseTutorialCommand
	{
		public MonumentsTutorialCommand()
		{
		}

		[Inject]
		protected ICityEngine _cityEngine;

		protected override IEnumerator Run()
		{
			NodePath focusedNodePath = new NodePath(1, 1, 10);

			_cityEngine.SetPinchZoomEnabled(false);

			yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(focusedNodePath);

			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.TUTORIAL_speech_monument), new TutorialCharacter.Data(), true);

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.monument_info_continue);

			NodeHighlightAreaProvider highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.Monument);
			// Unlike the other building tutorials, the hand here is given explicit placement
			// values instead of being centred, alongside the beaver popup.
			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
									   .SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, HighlightShape.RoundRect)
									   .SetupCharacter(CharacterType.Beaver, LocaKeys.TUTORIAL_popup_monument, CharacterSpeechPanelLocation.Bottom)
									   .SetupHand(new Vector2(0.5f, 0.3f), 0f)
				;

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.monument_tap);

			yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(focusedNodePath);

			_cityEngine.SetPinchZoomEnabled(true);
		}
	}
}
