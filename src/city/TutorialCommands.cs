/*
 * Two scripted tutorial coroutines walk the player from the city map into gameplay. Each one
 * disables pinch zoom, focuses the camera on a level node and shows character speech. It then
 * highlights the node, selects that node in code and waits for the start-level dialog scene to
 * appear. After highlighting the dialog's play button, it plays a click sound, records a funnel
 * step and dispatches the load-gameplay signal for tier 1 of that node. The order matters: screen
 * rects are measured only after the camera focus or the dialog load has finished. Neither
 * coroutine re-enables pinch zoom.
 */
using System;
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using Hashtable = System.Collections.Generic.Dictionary<string, System.Object>;

namespace fenlevio.city
{
	public class LaunchLevelFromMapTutorialCommand : BaseTutorialCommand
	{
		[Inject]
		public ICityEngine _cityEngine { private get; set; }

		[Inject]
		public ApplicationSignals _applicationSignals {  private get; set; }
	
		protected override IEnumerator Run()
		{
			// This one path drives the focus, the highlight, the simulated selection and the tier
			// path, so all four must stay in step.
			var firstNodePath = new NodePath(1, 1, 1);

			//disable pinching on the map until we return control to the player
			_cityEngine.SetPinchZoomEnabled(false);

			//focus on level
			yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(firstNodePath, 0.7f);

			//RACCOON speech
			Coroutine characterSpeechCoroutine =
				_commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(
					CharacterType.Raccoon,
					L.Format(LocaKeys.TUTORIAL_speech_welcome_intro),
					default(TutorialCharacter.Data),
					true);
			// The speech coroutine is started and then yielded, so the funnel step below is
			// recorded only after the speech finishes.
			yield return characterSpeechCoroutine;
			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.pockets_greetings_continue);

			//highlight on state node
			var levelNodeRect = _cityEngine.ScreenRectOfLevelNode(firstNodePath);
			var highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(new RectHighlightAreaProvider(levelNodeRect), HighlightConstants.LEVEL_NODE_SCALE, HighlightShape.Circle)
				.SetupCharacter(
						CharacterType.Raccoon,
						LocaKeys.TUTORIAL_speech_welcome_tap_level,
						CharacterSpeechPanelLocation.Top)
				.SetupHandInCenter();
			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			//fake tap on node and wait for dialog
			_commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(firstNodePath, default(StartLevelDialogHighlightData));
			var waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelImprovedDialogRoot>>();
			yield return waitForStartDialogLoading.ExecuteAsync();
			// LoadedSceneRoot is read only after ExecuteAsync has finished, once the dialog scene
			// exists.
			var startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;

			var startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
			// The button's screen rect is computed with the dialog canvas's own world camera, not
			// the map camera.
			var playButtonRect = (startLevelDialogRoot.playButton.transform as RectTransform).GetScreenRect(startLevelDialogCamera);
			highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(new RectHighlightAreaProvider(playButtonRect), 1.6f, HighlightShape.Circle)
				.SetupHandInCenter();
			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			//play the sound instead of the startlevel dialog
			_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK);
			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level1_tapped_play);

			//tap on play and start the game
			var firstTierPath = new TierPath(firstNodePath, 1);
			var gameplayStartParameters = _commandFactory.Get<CreateGameplayParametersCommand>().Execute(firstTierPath);
			// Dispatching this signal hands control to gameplay loading and is the coroutine's
			// last step.
			_applicationSignals.loadGameplaySignal.Dispatch(gameplayStartParameters);
		}
	}

	public class PocketsIntroductionTutorialCommand : BaseTutorialCommand
	{
		[Inject]
		public ICityEngine _cityEngine { private get; set; }

		[Inject]
		public ApplicationSignals _applicationSignals {  private get; set; }
	
		protected override IEnumerator Run()
		{
			// Uses the same flow as the first-level tutorial, but targets node 11 and opens with a
			// three-line Pelican and Raccoon conversation.
			var focusedNodePath = new NodePath(1, 1, 11);

			//disable pinching on the map until we return control to the player
			_cityEngine.SetPinchZoomEnabled(false);

			//focus on level
			yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

			//PELICAN speech
			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(
				CharacterType.Pelican,
					L.Format(LocaKeys.TUTORIAL_speech_pockets_intro_replica_1),
				default(TutorialCharacter.Data),
				false);

			//RACCOON speech
			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(
				CharacterType.Raccoon,
					L.Format(LocaKeys.TUTORIAL_speech_pockets_intro_replica_2),
				default(TutorialCharacter.Data),
				true);

			//PELICAN speech
			yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(
				CharacterType.Pelican,
					L.Format(LocaKeys.TUTORIAL_speech_pockets_intro_replica_3),
				default(TutorialCharacter.Data),
				false);


			#region PocketsIntroductionTutorialCommand

			//highlight on state node
			var levelNodeRect = _cityEngine.ScreenRectOfLevelNode(focusedNodePath);
			// The node rect is measured only after the focus and all three speeches have
			// completed.
			var highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(new RectHighlightAreaProvider(levelNodeRect), HighlightConstants.LEVEL_NODE_SCALE, HighlightShape.Circle)
				.SetupCharacter(
						CharacterType.Raccoon,
					LocaKeys.TUTORIAL_speech_pockets_intro_tap_incentive,
						CharacterSpeechPanelLocation.Top)
				.SetupHandInCenter();
			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);


			//fake tap on node and wait for dialog
			_commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(focusedNodePath, default(StartLevelDialogHighlightData));
			// The selection call above is not yielded, so this wait is what pauses the tutorial
			// until the dialog scene appears.
			var waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelImprovedDialogRoot>>();
			yield return waitForStartDialogLoading.ExecuteAsync();
			var startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;

			var startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
			var playButtonRect = (startLevelDialogRoot.playButton.transform as RectTransform).GetScreenRect(startLevelDialogCamera);
			highlightData = new HighlightAreaRoot.Data()
				.SetupHighlightArea(new RectHighlightAreaProvider(playButtonRect), 1.6f, HighlightShape.Circle)
				.SetupHandInCenter();
			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			//START THE GAME
			_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK);
			// Records this node's own funnel step, distinct from the one recorded by the
			// first-level tutorial.
			_commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level11_tapped_play);

			//tap on play and start the game
			var firstTierPath = new TierPath(focusedNodePath, 1);
			var gameplayStartParameters = _commandFactory.Get<CreateGameplayParametersCommand>().Execute(firstTierPath);
			_applicationSignals.loadGameplaySignal.Dispatch(gameplayStartParameters);

			#endregion
		}
	}
}
