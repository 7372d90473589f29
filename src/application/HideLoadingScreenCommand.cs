/*
 * Hides the loading screen while input is blocked: it releases a display via LoadingRoot.Hide, and
 * if that hands back an animator it unparents it, waits for its hide animation, then destroys it
 * before unlocking input.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class HideLoadingScreenCommand : BaseAsyncCommand
    {
        [Inject]
        protected IBlockInputEngine _blockInputEngine;
        public HideLoadingScreenCommand()
        {
        }

        public Coroutine ExecuteAsync(string newApplicationAreaName = null)
        {
            return _coroutineRunner.StartRoutine(Run(newApplicationAreaName));
        }

        protected IEnumerator Run(string newApplicationAreaName)
        {
            BlockInputToken blockToken = _blockInputEngine.LockInput("HideLoadingScreenCommand");

            BaseLoadingScreenAnimator art = LoadingRoot.Hide();
            // Hide returns null while other Show calls are still outstanding or when no animator
            // was supplied, so only the final matching hide plays an animation.
            if (art != null)
            {
                art.Unparent();
                yield return art.PlayHideAnimation();
                art.Destroy();
            }

            _blockInputEngine.UnlockInput(blockToken);
        }
    }
}
