/*
 * Contract for spiky bubbles: create and destroy them and toggle their spiky state. Signals pair
 * the spiky bubble with a bubble its spikes touch.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface ISpikyBubbleEngine : IBaseEngine
	{
		void Create (SpikyBubbleData data);
		void Destroy (SpikyBubbleData data);
		void ToggleSpikyState (SpikyBubbleData data);
		Signal<SpikyBubbleData, BubbleData> SpikesTriggerEnterSignal { get; }
		Signal<SpikyBubbleData, BubbleData> SpikesTouchedWeakNeighbourSignal { get; }
	}
}
