/*
 * Starts a coroutine that waits for the banner scene root's hide animation to finish. The banner
 * scene root is expected to exist already.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class HideBannerCommand : BaseAsyncCommand
    {
        public Coroutine ExecuteAsync()
        {
            return StartCoroutine(HideRoutine());
        }

        protected IEnumerator HideRoutine()
        {
            var bannereRoot = SceneRoot.GetInstance<BannerRoot>();
            yield return bannereRoot.HideRoutine();
        }
    }
}
