/*
 * Message shown when there is no tap target. SetActivated starts a 0.3 s fade and slide, then sets
 * the object's active state. While the object is enabled, the label's alpha pulses every frame.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayNoTapTargetMessageBehaviour : MonoBehaviour
    {
        public TextMeshProUGUI label;
        public CanvasGroup canvasGroup;

        public void SetActivated (bool isActivated)
        {
            TweenFactory.UISequence()
                .Join(
                    this.canvasGroup.DOFade(!isActivated ? 0 : 1, 0.3f)
                )
                .Join(
                    this.label.transform.DOLocalMoveY(!isActivated ? -100 : 0, 0.3f)
                );

            gameObject.SetActive(isActivated);
        }

        private void OnEnable ()
        {
            StartCoroutine(this.FlashTextRoutine());
        }

        private IEnumerator FlashTextRoutine ()
        {
            while (true)
            {
                // 1 + 0.5·sin(5t) capped at 1 keeps alpha between 0.5 and 1. It holds at 1 for
                // half of each roughly 1.26 s cycle and dips to 0.5 in the other half. Unscaled
                // time keeps it pulsing when the game is paused.
                label.alpha = Mathf.Min(1f + Mathf.Sin(Time.unscaledTime * 5) * 0.5f, 1f);
                yield return null;
            }
        }
    }
}
