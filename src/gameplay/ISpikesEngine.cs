/*
 * Contract for spikes: creation from a SpikesEngine value object, removal, and signals for
 * collisions with grid nodes or lifting balloons.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface ISpikesEngine : IBaseEngine
	{
		void CreateSpikes (SpikesEngine.CreateSpikesVO spikes);
		void RemoveSpikes (SpikesData spikes);
		Signal<GridNodeData> CollidesWithGridNodeSignal { get; }
		Signal<LiftingBalloonData> CollidesWithLiftingBalloonSignal { get; }
	}
}
