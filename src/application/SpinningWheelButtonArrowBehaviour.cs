/*
 * Shows an arrow that can be faded in or out and that plays an endless idle wiggle. Starting at 2
 * s, each loop turns the arrow to 30 degrees over 0.2 s, then sweeps it to -360 over one second.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SpinningWheelButtonArrowBehaviour : MonoBehaviour
    {
        public Image arrow;

        public void SetArrowVisible(bool isVisible)
        {
            // Fades the image alpha to 1 or 0 over 0.3 s; calling it again starts another fade
            // tween.
            TweenFactory.UISequence()
                .Append(arrow.DOFade(isVisible ? 1f : 0f, 0.3f));
        }

        #region Unity Methods

        protected void Start()
        {
            StartCoroutine(SpinArrowRoutine());
        }
        #endregion

        private IEnumerator SpinArrowRoutine()
        {
            yield return TweenFactory.UISequence()
                .SetLoops(-1)
                .SetAutoKill(true)
                .Insert(2.0f,
                    arrow.transform.DORotate(new Vector3(0, 0, 30), 0.2f, RotateMode.Fast).SetEase(Ease.OutSine))
                .Insert(2.2f,
                    arrow.transform.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.FastBeyond360)
                        .SetEase(Ease.OutSine)).WaitForCompletion();
        }
    }
}
