/*
 * Steers the player to a second monument. With pinch zoom disabled, it focuses on a fixed building
 * node, highlights the monument there with a centred hand and awaits that highlight. It then runs
 * the monument selection for the same node and re-enables zoom.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	public class ForceTapSecondMonumentTutorialCommand : BaseTutorialCommand
    {
		public ForceTapSecondMonumentTutorialCommand()
		{
		}

		[Inject]
		protected ICityEngine _cityEngine;

		protected override IEnumerator Run()
		{
			NodePath focusedNodePath = new NodePath(1, 1, 20);

			_cityEngine.SetPinchZoomEnabled(false);

			yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(focusedNodePath);

			NodeHighlightAreaProvider highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.Monument);
			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, HighlightShape.RoundRect)
				.SetupHandInCenter();

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(focusedNodePath);

			// Zoom comes back only after the selection command has finished.
			_cityEngine.SetPinchZoomEnabled(true);
		}
    }
}
