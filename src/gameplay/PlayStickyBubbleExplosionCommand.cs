/*
 * Plays the sticky bubble explosion overlay at the position of the bubble's grid node, then plays
 * its sound effect through the shared no-alloc command.
 */
using fenlevio.application;

namespace fenlevio.gameplay {
	using UnityEngine;

	public class PlayStickyBubbleExplosionCommand : BaseNoAllocCommand {
		[Inject] protected IOverlayEffectsEngine _overlayEffectsEngine;
		[Inject] protected IGridNodeEngine _gridNodeEngine;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(StickyBubbleData stickyBubbleData) {
			var position = _gridNodeEngine.GetGridNodePosition(stickyBubbleData.GridNodeData);
			_overlayEffectsEngine.ExplodeStickyBubble(position);

			// The two random ranges, 0.9 to 1.1 and 0.8 to 1.0, make each explosion sound slightly
			// different.
			var data = new PlaySoundCommand.Data().ConfigureAsSFX(
				Sounds.Gameplay.STICKY_BUBBLE_EXPLOSION,
				Random.Range(0.9f, 1.1f),
				Random.Range(0.8f, 1.0f),
				1);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(data);
		}
	}
}
