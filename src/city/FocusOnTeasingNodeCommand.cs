/*
 * Focuses the city view on the active teasing node over the given duration and keeps input locked
 * until the engine's focus coroutine finishes. When no teasing node is active, the routine ends
 * without taking a lock.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class FocusOnTeasingNodeCommand : BaseAsyncCommand
    {
        [Inject]
        protected IBlockInputEngine _blockInputEngine;

        [Inject]
        protected ICityEngine _cityEngine;
        
        public Coroutine ExecuteAsync(float duration = 0f)
        {
            return StartCoroutine(FocusOnTeasingNodeRoutine(duration));
        }

        IEnumerator FocusOnTeasingNodeRoutine(float duration)
        {
            if(_cityEngine.HasTeasingNodeActive())
            {
                BlockInputToken blockToken = _blockInputEngine.LockInput("FocusOnTeasingNodeCommand");
                // The duration defaults to 0 from ExecuteAsync and goes to the engine unchanged.
                yield return _cityEngine.FocusOnTeasingNode(duration);
                _blockInputEngine.UnlockInput(blockToken);
            }
        }
    }
}
