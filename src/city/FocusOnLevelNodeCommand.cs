/*
 * Async command that focuses the city view on a level node over the given duration. It holds an
 * input lock, labelled with the node path, while the engine's focus coroutine runs. An invalid
 * node path ends the routine immediately with no lock taken.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class FocusOnLevelNodeCommand : BaseAsyncCommand
    {
        [Inject]
        protected IBlockInputEngine _blockInputEngine;

        [Inject]
        protected ICityEngine _cityEngine;
        
        public Coroutine ExecuteAsync(NodePath nodePath, float duration = 0f)
        {
            return StartCoroutine(FocusOnNodeRoutine(nodePath, duration));
        }

        IEnumerator FocusOnNodeRoutine(NodePath nodePath, float duration)
        {
            if(nodePath.IsValid())
            {
                BlockInputToken blockToken = _blockInputEngine.LockInput("FocusOnLevelNodeCommand " + nodePath.ToString());
                // The duration defaults to 0 in ExecuteAsync and is passed to the engine
                // unchanged.
                yield return _cityEngine.FocusOnLevelNode(nodePath, duration);
                _blockInputEngine.UnlockInput(blockToken);
            }
        }
    }
}
