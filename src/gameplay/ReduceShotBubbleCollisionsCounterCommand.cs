/*
 * Counts down a shot bubble's predicted bounces on each collision. When the count reaches exactly
 * zero, it switches the bubble's collision to discrete through the bubbles engine. Bubbles that
 * are not shot are ignored.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ReduceShotBubbleCollisionsCounterCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected IBubblesEngine	_bubblesEngine;

		//
		#endregion [STATE] ..........................................................


		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(BubbleData bubble)
		{
			if (bubble.state == BubbleState.Shot)
			{
				bubble.predictedBouncesCounter--;
				// The equality check means the switch happens once, on the step from 1 to 0;
				// further decrements go negative without calling again.
				if (bubble.predictedBouncesCounter == 0)
				{
					_bubblesEngine.MakeBubbleCollisionDiscrete( bubble );
				}
			}
		}

		#endregion [INTERFACE] ..........................................................
	}
}
