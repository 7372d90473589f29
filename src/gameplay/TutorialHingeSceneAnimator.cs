/*
 * Builds one timeline for a hinge tutorial. A chain of bubbles swings back and forth while a plus
 * sign and a spinning screw appear. Both then fly to their targets and, after a short explosion,
 * the screw turns into a hinge. Every tween is placed at an absolute time with Insert, so the
 * order of the chained calls does not change when anything plays, and the timeline ends at about
 * 5.5 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class TutorialHingeSceneAnimator : TutorialSceneAnimator {

        public Image bubbleTop;
        public Image bubbleMiddle;
        public Image bubbleBottom;
        public Image plusSign;
        public Image screwSide;
        public Image screwHinge;
        public Image explosion;
        [Space]
        public Transform bubbleChain;
        public Transform plusTarget;
        public Transform screwTarget;

        public override Sequence CreateAnimationSequence() {
            // Captured once before building. The four swings alternate the z angle between its
            // negation and itself, so a start of z=10 reaches -10 by 1s, 10 by 2s, -10 by 3s and
            // 10 by 4s.
            var chainRotation = bubbleChain.rotation.eulerAngles;

            return TweenFactory.UISequence()
                .Insert(0, bubbleChain.DOLocalRotate(new Vector3(chainRotation.x, chainRotation.y, -chainRotation.z), 1f).SetEase(Ease.InOutSine))
                .Insert(1, bubbleChain.DOLocalRotate(new Vector3(chainRotation.x, chainRotation.y, chainRotation.z), 1f).SetEase(Ease.InOutSine))
                .Insert(2, bubbleChain.DOLocalRotate(new Vector3(chainRotation.x, chainRotation.y, -chainRotation.z), 1f).SetEase(Ease.InOutSine))
                .Insert(3, bubbleChain.DOLocalRotate(new Vector3(chainRotation.x, chainRotation.y, chainRotation.z), 1f).SetEase(Ease.InOutSine))
                .Insert(1.5f, plusSign.transform.DOScale(0f, 0.5f).From().SetEase(Ease.OutBack))
                .Insert(2f, screwSide.transform.DOScale(0f, 0.3f).From())
                .Insert(2f, screwSide.transform.DORotate(new Vector3(0, 0, 1000), 0.3f).From())
                .Insert(3.5f, plusSign.transform.DOLocalMove(plusTarget.localPosition, 0.5f).SetEase(Ease.InSine))
                .Insert(3.5f, plusSign.DOFade(0f, 0.5f))
                .Insert(3.5f, screwSide.transform.DOLocalMove(screwTarget.localPosition, 0.5f).SetEase(Ease.InSine))
                .Insert(3.5f, screwSide.transform.DOLocalRotate(screwTarget.localRotation.eulerAngles, 0.5f).SetEase(Ease.InSine))
                .Insert(4f, screwSide.DOFade(0, 0.01f))
                .Insert(4f, screwHinge.DOFade(0, 0.01f).From())
                .Insert(3.9f, explosion.transform.DOScale(0, 0.1f).From())
                .Insert(4f, explosion.transform.DOScale(0, 0.1f))
                .Insert(4f, bubbleTop.transform.DOShakePosition(0.5f, new Vector3(30, 0, 0), 10, 90, false, true))
                .Insert(4, bubbleBottom.transform.DOShakePosition(0.5f, new Vector3(30, 0, 0), 10, 90, false, true))
                .Insert(4.5f, screwHinge.transform.DOScale(1.3f, 0.5f).SetEase(Ease.Flash, 2f))
                .Insert(5.5f, screwHinge.DOFade(0, 0.01f));
        }
    }
}
