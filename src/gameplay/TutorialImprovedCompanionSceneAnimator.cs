/*
 * Plays a companion tutorial in three appended stages. First, items drop into a bar that fills
 * step by step. Next, the full bar flashes while the bomb pulses. Last, the companion switches to
 * its throw pose and the bomb grows to a target while rays spin behind it. CreateAnimationSequence
 * resets the bar flash and fill before building, and all scales and target values are read when
 * the stages are built, not when they play.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class TutorialImprovedCompanionSceneAnimator : TutorialSceneAnimator {

        public Image barFill;
        public Image companionNormal;
        public Image companionThrow;
        public Image bomb;
        public Image barFlash;
        public Image rays;
        public Transform[] droppingItems;
        public Transform droppingDestination;
        public Transform bombBigTarget;

        public override Sequence CreateAnimationSequence() {

            barFlash.color = new Color(1, 1, 1, 0);
            barFill.fillAmount = 0;

            return TweenFactory.UISequence()
            .AppendCallback(ShowNormalCompanion)
            .Append(CreateCollectingSequence())
            .Append(CreateFullBarSequence())
            .Append(CreateBombSequence());
        }

        private Tween CreateCollectingSequence() {
            var sequence = TweenFactory.UISequence()
                .Insert(0, bomb.DOFade(1, 0));

            // Each item starts 0.1s after the previous one, beginning at 0.3s. Different eases on
            // X and Y bend its path, it shrinks away over the last 0.15s of its 0.5s flight, and
            // the bar steps to (i+1)/n as it lands. With four items, the first lands at 0.8s with
            // fill 0.25 and the last at 1.1s with fill 1. An empty array leaves the bar at zero.
            for (var i = 0; i < droppingItems.Length; i++) {
                var item = droppingItems[i];
                sequence.Insert((0.3f + i * 0.1f), item.DOLocalMoveX(droppingDestination.localPosition.x, 0.5f).SetEase(Ease.InQuad));
                sequence.Insert((0.3f + i * 0.1f), item.DOLocalMoveY(droppingDestination.localPosition.y, 0.5f).SetEase(Ease.OutQuad));
                sequence.Insert((0.3f + i * 0.1f + 0.35f), item.DOScale(Vector3.zero, 0.15f).SetEase(Ease.InQuad));
                sequence.Insert((0.2f + i * 0.1f + 0.5f), barFill.DOFillAmount((i + 1) / (float)droppingItems.Length, 0.1f));
            }
            return sequence;
        }

        /// <summary>
        /// Three flashes of the bar, 0.4s each over 1.2s. On the same beat the bomb grows to 1.1
        /// times its scale and back; the base scale is the one the bomb has when this is built.
        /// </summary>
        private Tween CreateFullBarSequence() {
            return TweenFactory.UISequence()
                .Insert(0, barFlash.DOFade(1f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.2f, barFlash.DOFade(0f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.4f, barFlash.DOFade(1f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.6f, barFlash.DOFade(0f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.8f, barFlash.DOFade(1f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(1f, barFlash.DOFade(0f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(0, bomb.transform.DOScale(bomb.transform.localScale*1.1f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.2f, bomb.transform.DOScale(bomb.transform.localScale, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.4f, bomb.transform.DOScale(bomb.transform.localScale*1.1f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.6f, bomb.transform.DOScale(bomb.transform.localScale, 0.2f).SetEase(Ease.InOutSine))
                .Insert(.8f, bomb.transform.DOScale(bomb.transform.localScale*1.1f, 0.2f).SetEase(Ease.InOutSine))
                .Insert(1f, bomb.transform.DOScale(bomb.transform.localScale, 0.2f).SetEase(Ease.InOutSine));
        }

        private Tween CreateBombSequence() {
            return TweenFactory.UISequence()
            .AppendCallback(ShowThrowCompanion)
            .Insert(0, bomb.transform.DOLocalMove(bombBigTarget.localPosition, 0.5f).SetEase(Ease.InOutSine))
            .Insert(0, bomb.transform.DOScale(bombBigTarget.localScale, 0.5f))
            .Insert(0, bomb.transform.DOLocalRotateQuaternion(bombBigTarget.localRotation, 0.5f))
            .Insert(.3f, bomb.transform.DOScale(bombBigTarget.localScale * 1.1f, 0.2f).SetEase(Ease.InOutSine))
            .Insert(.5f, bomb.transform.DOScale(bombBigTarget.localScale, 0.2f).SetEase(Ease.InOutSine))

            .Insert(.5f, rays.DOFade(0, 0.3f).From())
            .Insert(.5f, rays.transform.DORotate(new Vector3(0, 0, 200), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear))

            .Insert(3f, rays.DOFade(0, 0.3f))
            .Insert(3f, bomb.DOFade(0, 0.3f));
        }

        /// <summary>
        /// White shows an image at full alpha and clear hides it, so the two poses are swapped by
        /// color alone.
        /// </summary>
        private void ShowNormalCompanion() {
            companionNormal.color = Color.white;
            companionThrow.color = Color.clear;
        }

        private void ShowThrowCompanion() {
            companionNormal.color = Color.clear;
            companionThrow.color = Color.white;
        }
    }
}
