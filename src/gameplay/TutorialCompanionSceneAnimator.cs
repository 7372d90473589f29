/*
 * Builds a tutorial animation in which items drop into a bar until it is full, the bar flashes
 * while the bomb pulses, and the companion switches to its throw pose as the bomb grows in front
 * of spinning rays before both fade. The three sub-sequences are appended so each starts when the
 * previous ends, and the companion poses are swapped by callbacks that toggle image colours. The
 * bomb's current scale and the target transforms are read when the sequence is built.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialCompanionSceneAnimator:TutorialSceneAnimator
    {
        [System.Serializable]
        public class DropImageTargetPair
        {
            public Image image;
            public Transform target;
        }
        public Image barFill, companionNormal, companionThrow, bomb, barFlash, rays;
        public List<DropImageTargetPair> droppingItems;
        public Transform bombBigTarget;

        public override Sequence CreateAnimationSequence()
        {
            // Reset at build time, not tweened, so each run starts with a hidden flash and an
            // empty bar.
            barFlash.color = new Color(1, 1, 1, 0);
            barFill.fillAmount = 0;

            return TweenFactory.UISequence().AppendCallback(ShowNormalCompanion)
                .Append(CreateCollectingSequence())
                .Append(CreateFullBarSequence())
                .Append(CreateBombSequence())
                ;
        }

        Tween CreateCollectingSequence()
        {
            var result = TweenFactory.UISequence()
                .Insert(0, bomb.DOFade(1, 0))
            ;
            // Item i moves from 0.3+0.1i to 0.8+0.1i, and the bar grows to (i+1)/Count over the
            // last 0.1s of that move; with 4 items, the second lands at 0.9s as the bar reaches
            // 0.5. An empty list skips the loop, so the division never runs.
            for (int i=0;i<droppingItems.Count; i++)
            {
                var pair = droppingItems[i];
                result.Insert(0.3f + i * 0.1f, pair.image.transform.DOLocalMove(pair.target.localPosition, 0.5f));
                result.Insert(0.2f + i * 0.1f + 0.5f, barFill.DOFillAmount((i+1) / (float)droppingItems.Count, 0.1f));
            }

            return result;
        }

        Tween CreateFullBarSequence()
        {
            // Three 0.4s flash-and-pulse cycles, 1.2s in all; the bomb grows to 1.1 times and
            // returns to the scale it had when this method ran.
            return TweenFactory.UISequence()
                .Insert(0, barFlash.DOFade(1, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 2f * 0.1f, barFlash.DOFade(0, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 4f * 0.1f, barFlash.DOFade(1, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 6f * 0.1f, barFlash.DOFade(0, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 8f * 0.1f, barFlash.DOFade(1, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 10f * 0.1f, barFlash.DOFade(0, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0, bomb.transform.DOScale(bomb.transform.localScale * 1.1f, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 2f * 0.1f, bomb.transform.DOScale(bomb.transform.localScale, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 4f * 0.1f, bomb.transform.DOScale(bomb.transform.localScale * 1.1f, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 6f * 0.1f, bomb.transform.DOScale(bomb.transform.localScale, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 8f * 0.1f, bomb.transform.DOScale(bomb.transform.localScale * 1.1f, 2f * 0.1f).SetEase(Ease.InOutSine))
                .Insert(0 + 10f * 0.1f, bomb.transform.DOScale(bomb.transform.localScale, 2f * 0.1f).SetEase(Ease.InOutSine))
                ;
        }

        Tween CreateBombSequence()
        {
            return TweenFactory.UISequence()
                .AppendCallback(ShowThrowCompanion)
                .Insert(0, bomb.transform.DOLocalMove(bombBigTarget.localPosition, 0.5f).SetEase(Ease.InOutSine))
                .Insert(0, bomb.transform.DOScale(bombBigTarget.localScale, 0.5f))
                .Insert(0, bomb.transform.DOLocalRotateQuaternion(bombBigTarget.localRotation, 0.5f))
                .Insert(0.3f, bomb.transform.DOScale(bombBigTarget.localScale*1.1f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(0.5f, bomb.transform.DOScale(bombBigTarget.localScale, 0.2f).SetEase(Ease.InOutSine))

                .Insert(0.5f, rays.DOFade(0, 0.3f).From())
                .Insert(0.5f, rays.transform.DORotate(new Vector3(0, 0, 200), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
                .Insert(3, rays.DOFade(0, 0.3f))
                .Insert(3, bomb.DOFade(0, 0.3f));
        }

        private void ShowNormalCompanion()
        {
            companionNormal.color = Color.white;
            companionThrow.color = Color.clear;
        }
        private void ShowThrowCompanion()
        {
            companionNormal.color = Color.clear;
            companionThrow.color = Color.white;
        }
    }
}
