/*
 * Flies a number of coin icons toward a coins button while the button's label counts up by the
 * same amount. Run converts the button's world position to screen space through the UI camera. It
 * starts the curved icon sequence at that point plus the offset and ends it on the button. The
 * returned coroutine finishes when the sequence completes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class AnimateCoinsFlyingToCoinsButtonCommand : BaseAsyncCommand
    {
        [Inject]
        protected AuxEnginesHolder _auxEnginesHolder;
        [Inject]
        protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;

        public Coroutine ExecuteAsync(int coinsAmount, BuyCoinsButton buyCoinsButton, Camera uiCamera, Vector2 coinsOriginOffset)
        {
            return StartCoroutine(Run(coinsAmount, buyCoinsButton, uiCamera, coinsOriginOffset));
        }

        private IEnumerator Run(int coinsAmount, BuyCoinsButton buyCoinsButton, Camera uiCamera, Vector2 coinsOriginOffset)
        {
            // The Vector3 from the camera becomes a Vector2, dropping depth. With an offset of
            // (-100, -200), the icons start 100 pixels left of the button and 200 pixels below it.
            Vector2 coinsButtonPosition = uiCamera.WorldToScreenPoint(buyCoinsButton.transform.position);
            var sequence = _auxEnginesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(
                coinsAmount,
                coinsButtonPosition + coinsOriginOffset,
                coinsButtonPosition,
                _coinsShopDescriptionsConfig.GetIcon(),
                false,
                true
            );

            // Passing the sequence's own duration keeps the count-up in step with the icons'
            // flight.
            buyCoinsButton.coinsLabel.CountUpCoins(coinsAmount, sequence.Duration());
            yield return sequence.WaitForCompletion();
        }
    }
}
