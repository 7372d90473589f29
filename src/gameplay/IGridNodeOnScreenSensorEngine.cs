/*
 * Contract for an engine raising GridNodeData signals when a grid node enters or leaves the
 * screen.
 */
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public interface IGridNodeOnScreenSensorEngine : IBaseEngine {
        Signal<GridNodeData> GridNodeEnteredScreenSignal { get; }
        Signal<GridNodeData> GridNodeLeftScreenSignal { get; }
    }
}
