/*
 * Loads the banner scene additively, then waits for the banner root to show the given text and
 * colours.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ShowBannerCommand : BaseAsyncCommand
    {
        public Coroutine ExecuteAsync(string text, Color backgroundColor, Color textColor)
        {
            return StartCoroutine(ShowRoutine(text, backgroundColor, textColor));
        }

        protected IEnumerator ShowRoutine(string text, Color backgroundColor, Color textColor)
        {
            // The scene load must finish before GetInstance, because the banner root exists only
            // once the scene is loaded.
            yield return _commandFactory.Get<LoadSceneAdditiveCommand<BannerRoot>>().ExecuteAsync(null);

            var bannereRoot = SceneRoot.GetInstance<BannerRoot>();
            yield return bannereRoot.ShowRoutine(text, backgroundColor, textColor);
        }
    }
}
