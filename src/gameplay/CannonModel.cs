/*
 * Holds the cannon's shot counters and its bubble queue, where index 0 is the bubble being fired
 * and index 1 the next one. Cannon rules form a stack: RemoveCannonRule can drop a rule from any
 * position, and the most recently stacked rule still present is the one in force.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class CannonModel : IInjectable
	{
		public bool IsOutOfShots { get { return shotsLeft <= 0; } }
		public int numberOfShotsFromLevelConfig;
		public int shotsLeft;
		public int shotsFired;
		public int extraShotsBought;
		public int shotsFiredBeforeFireworks;
		public int shotsLeftBeforeFireworks;

		public float lastAutoColorChangeTime;
		public const float MIN_TIME_FOR_AUTO_COLOR_CHANGE = 2f;

		public List<CannonBubbleData> queue = new List<CannonBubbleData>();
		readonly List<CannonRule> _cannonRules = new List<CannonRule>();

		public void StackCannonRule(CannonRule cannonRule)
		{
			_cannonRules.Add(cannonRule);
		}
		
		public void RemoveCannonRule(CannonRule cannonRule)
		{
			_cannonRules.Remove(cannonRule);
		}
		
		/// <summary>
		/// Throws when no rule is stacked, so StackCannonRule must have run before this is read.
		/// </summary>
		public CannonRule CurrentCannonRule { get { return _cannonRules[_cannonRules.Count - 1]; } }

		public CannonBubbleData CurrentBubble { get { return queue.Count < 1 ? null : queue[0]; } }
		public CannonBubbleData NextBubble { get { return queue.Count < 2 ? null : queue[1]; } }

		public void PutInFront(CannonBubbleData bubble)
		{
			queue.Insert(0, bubble);
		}

		/// <summary>
		/// With fewer than two queued bubbles this leaves the queue unchanged.
		/// </summary>
		public void SwapIfPossible()
		{
			if (queue.Count >= 2)
			{
				var temp = queue[1];
				queue[1] = queue[0];
				queue[0] = temp;
			}
		}
		
		public void SnapshotStateBeforeFireworks()
		{
			shotsLeftBeforeFireworks = shotsLeft;
			shotsFiredBeforeFireworks = shotsFired;
		}
	}
}
