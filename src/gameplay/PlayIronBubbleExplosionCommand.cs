/*
 * Plays the iron bubble explosion overlay at the position the grid node engine reports for that
 * bubble's grid node.
 */
using fenlevio.application;

namespace fenlevio.gameplay {
	using UnityEngine;

	public class PlayIronBubbleExplosionCommand : BaseNoAllocCommand {
		[Inject] protected IOverlayEffectsEngine _overlayEffectsEngine;
		[Inject] protected IGridNodeEngine _gridNodeEngine;

		public void Execute(IronBubbleData ironBubbleData) {

			var position = _gridNodeEngine.GetGridNodePosition(ironBubbleData.GridNodeData);
			_overlayEffectsEngine.ExplodeIronBubble(position);
		}
	}
}
