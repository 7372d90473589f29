/*
 * Signals raised when grid nodes enter or leave the screen, and when wind zones, breakable
 * bouncers or geysers enter it.
 */
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface IOnScreenSensorEngine : IBaseEngine
	{
		Signal<GridNodeData> GridNodeEnteredScreenSignal { get; }
		Signal<GridNodeData> GridNodeLeftScreenSignal { get; }
		Signal<WindZoneData> WindZoneEnteredScreenSignal { get; }
		Signal<BreakableBouncerData> BreakableBouncerEnteredScreenSignal { get; }
		Signal<GeyserData> GeyserEnteredScreenSignal { get; }
	}
}
