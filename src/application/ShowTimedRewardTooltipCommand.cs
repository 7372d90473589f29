/*
 * Shows a tooltip for a timed reward over a highlighted screen area. It first opens a highlight
 * dialog that frames the given rect as the UI camera sees it, then opens the tooltip dialog, and
 * dismisses the highlight once the tooltip's coroutine finishes.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application {
    public class ShowTimedRewardTooltipCommand : BaseAsyncCommand {
        public ShowTimedRewardTooltipCommand() {
        }

        public Coroutine ExecuteAsync(TimedRewardType rewardType, RectTransform location, Camera uiCamera) {
            return StartCoroutine(Run(rewardType, location, uiCamera));
        }

        private IEnumerator Run(TimedRewardType rewardType, RectTransform location, Camera uiCamera) {
            var highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(location, uiCamera);
            var highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, HighlightShape.RoundRect);

            // Set by the highlight dialog's configure callback. The loop below yields one frame at
            // a time until it is true, so the tooltip is requested only after the highlight has
            // been configured.
            bool highlightLoaded = false;
            _commandFactory.Get<ShowModalDialogCommand<HighlightAreaRoot>>().ExecuteAsync((root) => {
                root.Configure(highlightData);
                highlightLoaded = true;
            });

            while (!highlightLoaded) {
                yield return null;
            }

            Coroutine tooltipCoroutine = _commandFactory.Get<ShowModalDialogCommand<TimedRewardTooltipRoot>>().ExecuteAsync((root) => {
                root.Configure(rewardType);
            });

            yield return tooltipCoroutine;
            HighlightAreaRoot highlightRoot = SceneRoot.GetInstance<HighlightAreaRoot>();
            highlightRoot.Dismiss();
		}
    }
}
