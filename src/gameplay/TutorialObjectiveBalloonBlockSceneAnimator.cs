/*
 * Plays a tutorial scene in which a balloon approaches a group of bubbles, a bubble is aimed and
 * shot into them, they burst into shards, and the balloon carries on. CreateAnimationSequence
 * appends four phases, so each starts only when the previous one ends, and Insert times are
 * offsets from the start of their own phase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialObjectiveBalloonBlockSceneAnimator : TutorialSceneAnimator
    {
        public Image balloon;
        public Image shotBubble;
        public Image aimingLine1;
        public Image aimingLine2;
        public Image explosionStar;
        public Image explosionText;
        public Image balloonTopFlame;
        public System.Collections.Generic.List<Image> bubbles;
        public System.Collections.Generic.List<Image> shards;

        /// <summary>
        /// Only localPosition is read from these markers, and DOLocalMove applies it in the moved
        /// object's parent space.
        /// </summary>
        public Transform balloonStart;
        public Transform balloonEnd;
        public Transform shotBubbleTarget;

        public override Sequence CreateAnimationSequence() =>
            TweenFactory
                .UISequence()
                .Append(CreateBalloonApproachBlockSequence())
                .Append(CreateAimAndShootSequence())
                .Append(CreateExplosionSequence())
                .Append(CreateBalloonContinueSequence());

        /// <summary>
        /// From(false) makes the balloon start at balloonStart and ease back over 2 s to the
        /// position it has in the scene. Only then does the top flame fade out.
        /// </summary>
        private Tween CreateBalloonApproachBlockSequence() =>
            TweenFactory
                .UISequence()
                .Append(balloon.transform.DOLocalMove(balloonStart.localPosition, 2.0f).From(false).SetEase(Ease.OutQuart))
                .Append(balloonTopFlame.DOFade(0f, 0.1f));

        /// <summary>
        /// Both aiming lines fade in from transparent to their current alpha over 0.3 s. The shot
        /// bubble then leaves at 0.3 s and reaches its target at 0.8 s.
        /// </summary>
        private Tween CreateAimAndShootSequence() =>
            TweenFactory
                .UISequence()
                .Insert(0f, aimingLine1.DOFade(0f, 0.3f).From())
                .Insert(0f, aimingLine2.DOFade(0f, 0.3f).From())
                .Insert(0.3f, shotBubble.transform.DOLocalMove(shotBubbleTarget.localPosition, 0.5f).SetEase(Ease.InSine));

        /// <summary>
        /// Timeline in seconds: from 0 to 0.5 the shot bubble and every bubble punch-scale while
        /// the aiming lines fade out. At 0.5 the bubbles shrink to nothing and the star and text
        /// pop in elastically. From 0.8 to 1.0 the star, text and shards fade.
        /// </summary>
        private Tween CreateExplosionSequence()
        {
            var sequence = TweenFactory.UISequence();
            sequence
                .Insert(0f, shotBubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(0.5f, shotBubble.transform.DOScale(0f, 0.1f))
                ;
            foreach (var bubble in bubbles)
            {
                sequence
                    .Insert(0f, bubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                    .Insert(0.5f, bubble.transform.DOScale(0f, 0.1f))
                    ;
            }
            // Each shard grows from zero and flies from the star's position out to its own placed
            // position, so the shards scatter from the explosion.
            foreach (var shard in shards)
            {
                sequence
                    .Insert(0.5f, shard.transform.DOScale(0f, 0.1f).From())
                    .Insert(0.5f, shard.transform.DOLocalMove(explosionStar.transform.localPosition, 0.5f).From())
                    .Insert(0.8f, shard.DOFade(0f, 0.2f))
                    ;
            }
            sequence
                .Insert(0f, aimingLine1.DOFade(0f, 0.3f))
                .Insert(0f, aimingLine2.DOFade(0f, 0.3f))
                .Insert(0.5f, explosionStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(0.5f, explosionStar.DOFade(0f, 0.1f).From())
                .Insert(0.5f, explosionText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutElastic))
                .Insert(0.5f, explosionText.DOFade(0f, 0.3f).From())
                .Insert(0.8f, explosionStar.DOFade(0f, 0.2f))
                .Insert(0.8f, explosionText.DOFade(0f, 0.2f))
                ;
            return sequence;
        }

        /// <summary>
        /// The top flame comes back first, then the balloon accelerates to balloonEnd.
        /// </summary>
        private Tween CreateBalloonContinueSequence() =>
            TweenFactory
                .UISequence()
                .Append(balloonTopFlame.DOFade(1f, 0.1f))
                .Append(balloon.transform.DOLocalMove(balloonEnd.localPosition, 2.0f).SetEase(Ease.InQuart))
        ;
    }
}
