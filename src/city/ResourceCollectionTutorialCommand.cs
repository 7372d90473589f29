/*
 * Teaches resource collection in three highlighted stages: the common resource entry in the
 * resource bar, a fixed level node, and the rewards list of the start-level dialog. Zoom stays
 * disabled throughout. The level-selection command is started as a coroutine and left running
 * while this command waits for the dialog scene and highlights its rewards. Only then does it
 * yield on that coroutine, so the tutorial ends when the level-selection flow does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class ResourceCollectionTutorialCommand : BaseTutorialCommand
	{
		public ResourceCollectionTutorialCommand()
		{
		}

		[Inject]
		protected ICityEngine _cityEngine;
		[Inject]
		protected AuxEnginesHolder _auxScenesHolder;

		/// <summary>
		/// Reports the resources feature as unlocked by this tutorial, and a new list is built on
		/// each read.
		/// </summary>
		public override List<string> FeatureUnlocks
		{
			get
			{
				return new List<string>
				{
						UnlockableFeatures.RESOURCES,
				};
			}
		}

		protected override IEnumerator Run()
		{
			NodePath focusedNodePath = new NodePath(1, 1, 7);

			_cityEngine.SetPinchZoomEnabled(false);

			yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath);

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.tomatos_resource_bar_popup);

			IResourceBarEngine resourceBarEngine = _auxScenesHolder.resourceBarEngine;

			// One resource type drives every stage: the bar highlight, the bar element that is
			// located, and the dialog highlight data.
			Resource.Type resourceType = Resource.Type.Common;

			resourceBarEngine.GetResourceBarPanel().resourceList.StartResourceHighlight(resourceType);

			Camera resourceBarCamera = resourceBarEngine.GetCamera();
			// The highlight targets only the bar element for this type, projected through the
			// resource bar camera.
			RectTransform resourceListElementTransform = resourceBarEngine.GetResourceBarPanel().resourceList.TransformForElementOfResourceType(resourceType) as RectTransform;
			IHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(resourceListElementTransform, resourceBarCamera);
			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(highlightAreaProvider, 1.5f, HighlightShape.RoundRect)
				.SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_popup_collect_tomato_1, CharacterSpeechPanelLocation.Top)
				;

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			resourceBarEngine.GetResourceBarPanel().resourceList.StopResourceHighlight(resourceType);

			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.TUTORIAL_speech_collect_tomato), new TutorialCharacter.Data(), true);

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.safe_tomatos_continue);

			// The provider variable is reused, which is why it is typed as the interface, and the
			// level node uses the circle shape and the level-node scale.
			highlightAreaProvider = new NodeHighlightAreaProvider(_cityEngine, focusedNodePath, BuildingType.None);
			highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(highlightAreaProvider, HighlightConstants.LEVEL_NODE_SCALE, HighlightShape.Circle)
				.SetupHandInCenter()
				;

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			StartLevelDialogHighlightData handleLevelSelectedHighlightData = new StartLevelDialogHighlightData
			{
				resources = new List<Resource.Type>
				{
					resourceType,
				}
			};

			// Not yielded here: the routine keeps running alongside, and the loaded dialog is
			// fetched next.
			Coroutine levelSelectedCommandRoutine = _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(focusedNodePath, handleLevelSelectedHighlightData);

			var waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelImprovedDialogRoot>>();
			yield return waitForStartDialogLoading.ExecuteAsync();

			// LoadedSceneRoot is read only after the wait has completed.
			CityStartLevelImprovedDialogRoot startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level7_tapped);

			Camera startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
			highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(startLevelDialogRoot.resourceRewardsList.transform as RectTransform, startLevelDialogCamera);
			highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(highlightAreaProvider, 1.7f, HighlightShape.RoundRect)
				.SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_popup_collect_tomato_2, CharacterSpeechPanelLocation.Middle)
				;

			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.food_info_continue);

			// Stops the dialog-side highlight for the same type listed in the highlight data.
			startLevelDialogRoot.resourceRewardsList.StopResourceHighlight(resourceType);

			// Joins the level-selection routine before zoom is restored.
			yield return levelSelectedCommandRoutine;

			_cityEngine.SetPinchZoomEnabled(true);
		}
	}
}
