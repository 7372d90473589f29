/*
 * Trader tutorial. With pinch zoom disabled, it focuses on a fixed building node and plays a
 * speech. It then highlights the trader there with a popup and a centred hand, runs the trader
 * selection for that node and re-enables zoom.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	public class TradersTutorialCommand : BaseTutorialCommand
	{
		public TradersTutorialCommand()
		{
		}

		[Inject]
		protected ICityEngine _cityEngine;

		protected override IEnumerator Run()
		{
			// The same node path feeds the camera focus, the highlight provider and the selection.
			NodePath focusedNodePath = new NodePath(1, 1, 19);

			_cityEngine.SetPinchZoomEnabled(false);

			yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(focusedNodePath);

			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Bunny, L.Format(LocaKeys.TUTORIAL_speech_trader_intro), new TutorialCharacter.Data(), true);

			NodeHighlightAreaProvider highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.Trader);
			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, HighlightShape.RoundRect)
				.SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_popup_trader_intro, CharacterSpeechPanelLocation.Bottom)
				.SetupHandInCenter()
				;

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			// Selection starts only once the highlight command has completed, and zoom stays
			// locked until it returns.
			yield return _commandFactory.Get<SelectTraderCommand>().ExecuteAsync(focusedNodePath);

			_cityEngine.SetPinchZoomEnabled(true);
		}
	}
}
