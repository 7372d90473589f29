/*
 * Scripted factory tutorial. With pinch zoom disabled, it focuses the camera on a fixed building
 * node and plays a speech. It then highlights the factory with a popup and a centred hand, records
 * completion and opens the factory selection before restoring zoom. Each yielded step finishes
 * before the next begins, while funnel tracking calls are fired without waiting.
 */
using System.Collections;
using fenlevio.application;

namespace fenlevio.city
{
	public class FactoriesTutorialCommand : BaseTutorialCommand
	{
		public FactoriesTutorialCommand()
		{
		}

		[Inject]
		protected ICityEngine _cityEngine;

		protected override IEnumerator Run()
		{
			NodePath focusedNodePath = new NodePath(1, 1, 11);

			_cityEngine.SetPinchZoomEnabled(false);

			yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(focusedNodePath);

			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.SeaLion, L.Format(LocaKeys.TUTORIAL_speech_build_factory_1_new), new TutorialCharacter.Data(), true);

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.factory_info);

			NodeHighlightAreaProvider highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.Factory);
			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
									   .SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, HighlightShape.RoundRect)
									   .SetupCharacter(CharacterType.Beaver, LocaKeys.TUTORIAL_speech_build_factory_2, CharacterSpeechPanelLocation.Bottom)
									   .SetupHandInCenter()
				;

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.factory_tap);

			// Completion is recorded before the selection command is awaited, so it does not
			// depend on that command finishing.
			_commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.FACTORIES);

			yield return _commandFactory.Get<SelectFactoryCommand>().ExecuteAsync(focusedNodePath, BuildingSelectionType.Building);

			_cityEngine.SetPinchZoomEnabled(true);
		}

	}
}
