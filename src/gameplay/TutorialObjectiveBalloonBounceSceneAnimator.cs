/*
 * Plays a tutorial scene in which a shot bubble bounces off a wall into a balloon and knocks it
 * sideways, after which the balloon flies out while two groups of bubbles burst into shards and
 * are later restored. CreateAnimationSequence hides the side flame, then appends three phases,
 * each starting when the previous one ends. Scale targets and random shard offsets are read when
 * the sequence is built, not when it plays.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialObjectiveBalloonBounceSceneAnimator : TutorialSceneAnimator
    {
        public Image balloon;
        public Image balloonTopFlame;
        public Image balloonSideFlame;
        public Image shotBubble;
        public Image aimingLine1;
        public Image aimingLine2;
        public Image secondBounceStar;
        public Image secondBounceText;
        public System.Collections.Generic.List<Image> lowerGroupBubbles;
        public System.Collections.Generic.List<Image> higherGroupBubbles;
        public System.Collections.Generic.List<Image> lowerGroupShards;
        public System.Collections.Generic.List<Image> higherGroupShards;

        /// <summary>
        /// Only localPosition is read from these markers, as targets in the moved object's parent
        /// space.
        /// </summary>
        public Transform shotBubbleWallTarget;
        public Transform shotBubbleBalloonTarget;
        public Transform shotBubbleOutTarget;
        public Transform balloonStartTarget;
        public Transform balloonSideTarget;
        public Transform balloonOutTarget;
        public Transform shardOutTarget;

        public override Sequence CreateAnimationSequence()
        {
            // The side flame stays invisible until the move-up phase fades it in at 1.9 s.
            balloonSideFlame.color = new Color(1f, 1f, 1f, 0f);
            return TweenFactory
                .UISequence()
                .Append(CreateBallonEnterSequence())
                .Append(CreateBounceSequence())
                .Append(CreateBalloonMoveUpSequence())
                ;
        }

        private Tween CreateBallonEnterSequence() =>
            TweenFactory
                .UISequence()
                .Append(balloon.transform.DOLocalMove(balloonStartTarget.localPosition, 2.0f).SetEase(Ease.OutQuart))
                .Append(balloonTopFlame.DOFade(0f, 0.1f));

        /// <summary>
        /// The shot bubble reaches the wall at 0.6 s and the balloon at 1.0 s. The star and text
        /// then pop in with an OutBack overshoot of 10.5. At 1.4 s everything fades or leaves while
        /// the balloon is pushed to balloonSideTarget, tilting to 30° and back, so the phase ends
        /// at 2.4 s.
        /// </summary>
        private Tween CreateBounceSequence() =>
            TweenFactory
                .UISequence()
                .Insert(0.3f, shotBubble.transform.DOLocalMove(shotBubbleWallTarget.localPosition, 0.3f)
                    .SetEase(Ease.Linear))
                .Insert(0.7f, shotBubble.transform.DOLocalMove(shotBubbleBalloonTarget.localPosition, 0.3f)
                    .SetEase(Ease.Linear))
                .Insert(1f, secondBounceStar.transform.DOScale(0f, 0.3f)
                    .From()
                    .SetEase(Ease.OutBack, 10.5f))
                .Insert(1f, secondBounceText.transform.DOScale(0f, 0.3f)
                    .From()
                    .SetEase(Ease.OutBack, 10.5f))
                .Insert(1.4f, secondBounceStar.DOFade(0f, 0.1f))
                .Insert(1.4f, secondBounceText.DOFade(0f, 0.1f))
                .Insert(1.4f, aimingLine1.DOFade(0f, 0.3f))
                .Insert(1.4f, aimingLine2.DOFade(0f, 0.3f))
                .Insert(1.4f, shotBubble.transform.DOLocalMove(shotBubbleOutTarget.localPosition, 0.3f)
                    .SetEase(Ease.Linear))
                .Insert(1.4f, balloon.transform.DOLocalMove(balloonSideTarget.localPosition, 1.0f)
                    .SetEase(Ease.OutSine))
                .Insert(1.4f, balloon.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 0.5f)
                    .SetEase(Ease.InOutSine))
                .Insert(1.9f, balloon.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.5f)
                    .SetEase(Ease.InOutSine));

        private Tween CreateBalloonMoveUpSequence()
        {
            var sequence = TweenFactory
                .UISequence()
                .Insert(0f, balloonTopFlame.DOFade(1f, 0.1f))
                .Insert(0f, balloon.transform.DOLocalMove(balloonOutTarget.localPosition, 3f)
                    .SetEase(Ease.InQuad))
                .Insert(1.9f, balloonSideFlame.DOFade(1f, 0.1f))
                .Insert(3.5f, balloonSideFlame.DOFade(0f, 0f));
            
            // The side flame flickers: every 0.1 s from 1.9 s it widens to 1.2 and narrows to 0.8
            // times the x scale read at build time. For example, i = 3 gives tweens at 2.2 s and
            // 2.25 s. The 20 pairs run to 3.9 s, past the 3.5 s hide.
            for (int i = 0; i < 20; i++)
            {
                sequence
                    .Insert(1.9f + (float)i*0.1f, balloonSideFlame.transform.DOScaleX(balloonSideFlame.transform.localScale.x*1.2f, 0.05f))
                    .Insert(1.95f + (float) i*0.1f, balloonSideFlame.transform.DOScaleX(balloonSideFlame.transform.localScale.x*0.8f, 0.05f));
            }

            // Lower bubbles vanish at 2.1 s and higher ones at 2.4 s. At 3.5 s a zero-length tween
            // snaps each bubble back to the scale it had at build time.
            foreach (var lowerGroupBubble in lowerGroupBubbles)
            {
                sequence.Insert(2.1f, lowerGroupBubble.transform.DOScale(0f, 0.1f));
                sequence.Insert(3.5f, lowerGroupBubble.transform.DOScale(lowerGroupBubble.transform.localScale, 0f));
            }
            // Shards grow from zero and fall to shardOutTarget's y in 0.5–0.6 s while drifting a
            // relative x of 100 − 200·value, between −100 and +100. These random values are drawn
            // once here, so replaying this sequence repeats the same scatter.
            foreach (var lowerGroupShard in lowerGroupShards)
            {
                sequence
                    .Insert(2.1f, lowerGroupShard.transform.DOScale(0f, 0.1f).From())
                    .Insert(2.1f, lowerGroupShard.transform.DOLocalMoveY(shardOutTarget.localPosition.y, 0.5f + UnityEngine.Random.value * 0.1f).SetEase(Ease.InSine))
                    .Insert(2.1f, lowerGroupShard.transform.DOLocalMoveX(100f - (UnityEngine.Random.value * 200f), 0.5f).SetRelative().SetEase(Ease.OutSine))
                    ;
            }
            foreach (var higherGroupBubble in higherGroupBubbles)
            {
                sequence.Insert(2.4f, higherGroupBubble.transform.DOScale(0f, 0.1f));
                sequence.Insert(3.5f, higherGroupBubble.transform.DOScale(higherGroupBubble.transform.localScale, 0f));
            }
            // These shards match the lower ones but start at 2.4 s, together with their bubbles.
            foreach (var higherGroupShard in higherGroupShards)
            {
                sequence
                    .Insert(2.4f, higherGroupShard.transform.DOScale(0f, 0.1f).From())
                    .Insert(2.4f, higherGroupShard.transform.DOLocalMoveY(shardOutTarget.localPosition.y, 0.5f + UnityEngine.Random.value * 0.1f).SetEase(Ease.InSine))
                    .Insert(2.4f, higherGroupShard.transform.DOLocalMoveX(100f - (UnityEngine.Random.value * 200f), 0.5f).SetRelative().SetEase(Ease.OutSine))
                    ;
            }

            return sequence;
        }
    }
}
