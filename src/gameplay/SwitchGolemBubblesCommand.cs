/*
 * Toggles the open state of each golem bubble whose grid node has not dropped, then refreshes its
 * visuals using a point four units below the camera. The switch sound plays at most once per call,
 * and only if at least one toggled golem's node is on screen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class SwitchGolemBubblesCommand : BaseNoAllocCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected GolemBubbleModel _golemBubbleModel;

		[Inject]
		protected IGameplayCameraEngine _gameplayCameraEngine;

		[Inject]
		protected IAudioEngine _audioEngine;

		public void Execute()
		{
			Vector3 cameraPosition = _gameplayCameraEngine.GetCamera().transform.position;
			Vector3 offset = cameraPosition + new Vector3(0, -4f);

			List<GolemBubbleData> golems = _golemBubbleModel.golems;
			bool hasSound = false;

			for (int i = 0; i < golems.Count; i++)
			{
				GolemBubbleData golem = golems[i];
				if (golem.gridNode.isDropped)
				{
					continue;
				}

				golem.isOpen = !golem.isOpen;
				_gameplayEngines.golemBubbleEngine.RefreshVisuals(golem, offset);
				if (golem.gridNode.isOnScreen)
				{
					hasSound = true;
				}
			}

			if (hasSound)
			{
				const float FADE_OUT_DURATION_IN_SECONDS = 0.15f;
				_audioEngine.PlaySFX(Sounds.Gameplay.GolemBubble.SWITCH);
			}
		}
	}
}
