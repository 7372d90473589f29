/*
 * Gameplay input: LockInput returns a BlockGameplayInputToken that is handed back to UnlockInput,
 * and drag and tap positions arrive through signals.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IGameplayInputEngine : IBaseEngine, IInjectable
    {
        BlockGameplayInputToken LockInput();

        void UnlockInput(BlockGameplayInputToken token);

        Signal<Vector2, GameplayInputEngine.DragInputState> DragSignal { get; }
        
        Signal<Vector2> TapSignal { get; }
    }
}
