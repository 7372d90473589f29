/*
 * Turns an object entering the cauldron into a typed collection event. The object's tag picks
 * which behaviour component to read, and that component's data is sent on the matching signal. The
 * tags are checked in order, so at most one signal fires per call. Objects with none of the four
 * tags, or whose data is null, send nothing.
 */
using System;

using UnityEngine;
using Alsanor.Signals;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
	public class CauldronBehaviour : MonoBehaviour
	{
		public Signal<BubbleData> bubbleCollectedSignal = new Signal<BubbleData>();
		public Signal<ShardData> shardCollectedSignal = new Signal<ShardData>();
		public Signal<IronBubbleData> ironBubbleCollectedSignal = new Signal<IronBubbleData>();
		public Signal<StickyBubbleData> stickyBubbleCollectedSignal = new Signal<StickyBubbleData>();

		/// <summary>
		/// The cauldron's trigger child calls this, but only for colliders whose object is active
		/// in the hierarchy.
		/// </summary>
		public void HandleCollision(Collider2D otherCollider)
		{
			var otherObject = otherCollider.gameObject;

			if (otherObject.CompareTag(Tags.BUBBLE))
			{
				var bubbleData = otherObject.GetComponent<BubbleBehaviour>().data;

				if (bubbleData != null)
				{
					bubbleCollectedSignal.Dispatch(bubbleData);
				}
			}
			else if (otherObject.CompareTag(Tags.BUBBLE_SHARD))
			{
				var shardData = otherObject.GetComponent<ShardBehaviour>().data;
				if (shardData != null)
				{
					shardCollectedSignal.Dispatch(shardData);
				}
			}
			else if (otherObject.CompareTag(Tags.IRON_BUBBLE))
			{
				var ironBubbleData = otherObject.GetComponent<IronBubbleBehaviour>().data;
				if (ironBubbleData != null)
				{
					ironBubbleCollectedSignal.Dispatch(ironBubbleData);
				}
			}
			else if (otherObject.CompareTag(Tags.STICKY_BUBBLE))
			{
				var stickyBubbleData = otherObject.GetComponent<StickyBubbleBehaviour>().data;
				if (stickyBubbleData != null)
				{
					stickyBubbleCollectedSignal.Dispatch(stickyBubbleData);
				}
			}
		}
	}
}
