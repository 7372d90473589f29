/*
 * Builds a tutorial animation: a shot bubble bursts three top bubbles into a star, text and
 * shards, revealing a cupcake and label that then spin away and fade. The three sub-sequences are
 * appended, so each starts when the previous one ends and the Insert times inside each count from
 * its own start. Target positions, scales and rotations are read from the scene transforms when
 * the sequence is built.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialCollectibleSceneAnimator:TutorialSceneAnimator
    {
        public Image topBubbleLeft, topBubbleMiddle, topBubbleRight, aimingLine, shotBubble, explosionStar, explosionText, cupcake;
        public List<Image> shards;
        public TMPro.TextMeshProUGUI label;
        public Transform shotBubbleTarget, cakeBigTarget, cakeOutTarget;

        public override Sequence CreateAnimationSequence()
        {
            return TweenFactory
                .UISequence()
                .Append(CreateShootSequence())
                .Append(CreateExplosionSequence())
                .Append(CreateCakeMoveUpSequence())
            ;
        }

        /// <summary>
        /// Runs 1 second: the aiming line fades in from transparent, then the bubble flies to its
        /// target from 0.5s to 1s; the zero-length fade makes the cupcake opaque again after a
        /// previous run's fade-out.
        /// </summary>
        Tween CreateShootSequence()
        {
            return TweenFactory.UISequence()
                .Insert(0, cupcake.DOFade(1, 0))
                .Insert(0, aimingLine.DOFade(0, 0.3f).From())
                .Insert(0.5f, shotBubble.transform.DOLocalMove(shotBubbleTarget.localPosition, 0.5f).SetEase(Ease.InSine));
        }
        /// <summary>
        /// Runs 1 second: the bubbles shake for 0.5s, then at 0.5s they vanish while the star,
        /// text, shards, cupcake and label appear.
        /// </summary>
        Tween CreateExplosionSequence()
        {
            var sequence = TweenFactory.UISequence()
                .Insert(0, shotBubble.transform.DOPunchScale(new Vector3(1.01f,1.01f,1.01f), 0.5f, 8, 0.1f))
                .Insert(0, topBubbleLeft.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0, topBubbleMiddle.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0, topBubbleRight.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0, aimingLine.DOFade(0, 0.3f))

                //bomb effect
                .Insert(0.5f, explosionStar.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(0.5f, explosionStar.DOFade(0, 0.1f).From())
                .Insert(0.5f, explosionText.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(0.5f, explosionText.DOFade(0, 0.3f).From())
                .Insert(0.5f, shotBubble.transform.DOScale(0, 0.1f))
                .Insert(0.5f, topBubbleLeft.transform.DOScale(0, 0.1f))
                .Insert(0.5f, topBubbleMiddle.transform.DOScale(0, 0.1f))
                .Insert(0.5f, topBubbleRight.transform.DOScale(0, 0.1f))
                ;
            foreach (var shard in shards)
            {
                // From() makes each shard start opaque, at zero scale and at the star's position,
                // then settle where it sits in the scene.
                sequence
                    .Insert(0.5f, shard.DOFade(1, 0.05f).From())
                    .Insert(0.5f, shard.transform.DOLocalMove(explosionStar.transform.localPosition, 0.2f).From())
                    .Insert(0.5f, shard.transform.DOScale(0, .05f).From())
                    ;
            }

            //the cupcake
            sequence
                .Insert(0.5f, cupcake.transform.DOLocalMove(cakeBigTarget.localPosition, 0.3f))
                .Insert(0.5f, cupcake.transform.DOScale(cakeBigTarget.localScale, 0.3f))
                .Insert(0.5f, cupcake.transform.DOLocalRotateQuaternion(cakeBigTarget.localRotation, 0.3f))

                .Insert(0.5f,  DOTween.To(()=> label.alpha, a => label.alpha = a, 0, 0.3f).From())
                .Insert(0.5f, label.transform.DOScale(0.1f, 0.5f).From().SetEase(Ease.OutElastic))
                ;

            return sequence;
        }
        /// <summary>
        /// Every tween starts at 1s or later, so the big cupcake holds for 1 second before spinning
        /// away; this part ends at 1.5s.
        /// </summary>
        Tween CreateCakeMoveUpSequence()
        {
            var sequence = TweenFactory.UISequence()
                .Insert(1, cupcake.transform.DOLocalMove(cakeOutTarget.localPosition, 0.5f))
                .Insert(1, cupcake.transform.DOScale(cakeOutTarget.localScale, 0.5f))
                .Insert(1, cupcake.transform.DOLocalRotate(new Vector3(0, 0, 300), 0.5f, RotateMode.FastBeyond360))
                .Insert(1.2f, cupcake.DOFade(0, 0.3f));
            foreach (var shard in shards)
            {
                sequence
                    .Insert(1, shard.DOFade(0, 0.3f));
            }
            sequence
                .Insert(1, explosionStar.DOFade(0, 0.3f))
                .Insert(1, explosionText.DOFade(0, 0.3f))
                .Insert(1, DOTween.To(() => label.alpha, a => label.alpha =a, 0, 0.3f));
            ;
            return sequence;
        }
    }
}
