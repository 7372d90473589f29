/*
 * Async command that moves the city view to a building node over the given duration and blocks
 * input while the engine's focus coroutine runs. An invalid node path ends the coroutine at once
 * and takes no lock. The lock label includes the node path.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class FocusOnBuildingNodeCommand : BaseAsyncCommand
    {
        [Inject]
        protected IBlockInputEngine _blockInputEngine;

        [Inject]
        protected ICityEngine _cityEngine;
        
        public Coroutine ExecuteAsync(NodePath nodePath, float duration = 0f)
        {
            return StartCoroutine(FocusOnBuildingRoutine(nodePath, duration));
        }

        IEnumerator FocusOnBuildingRoutine(NodePath nodePath, float duration)
        {
            if (nodePath.IsValid())
            {
                BlockInputToken blockToken = _blockInputEngine.LockInput("FocusOnBuildingNodeCommand " + nodePath.ToString());
                // Input is unlocked only after the focus coroutine has completed.
                yield return _cityEngine.FocusOnBuildingNode(nodePath, duration);
                _blockInputEngine.UnlockInput(blockToken);
            }
        }
    }
}
