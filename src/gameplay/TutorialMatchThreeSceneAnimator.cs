/*
 * Animates a match-three tutorial in two appended stages. First, an aiming line appears and a
 * bubble is shot into two others, and all three wobble. Then they vanish in an explosion with
 * shards flying out, while a loose bubble drops away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class TutorialMatchThreeSceneAnimator : TutorialSceneAnimator {
        public Image shotBubble;
        public Image explodeBubbleTop;
        public Image explodeBubbleBottom;
        public Image droppedBubble;
        public Image aimingLine;
        public Image explosionStar;
        public Image explosionText;
        public List<Image> shards;
        public Transform shotBubbleTarget;
        public Transform explosionCenter;
        public Transform dropBubbleTarget;

        public override Sequence CreateAnimationSequence() {
            return TweenFactory.UISequence().Append(CreateShootSequence())
            .Append(CreateExplodeSequence());
        }

        private Sequence CreateShootSequence() {
            // Hidden at build time so the line can fade in at 1s. The shot travels from 1.3s to
            // 1.8s, and the wobble and the line's fade-out start as it lands, so this stage lasts
            // 2.3s.
            aimingLine.color = new Color(1, 1, 1, 0);

            return TweenFactory.UISequence()
                .Insert(0, droppedBubble.DOFade(1, 0))
                .Insert(1f, aimingLine.DOFade(1, 0.3f))
                .Insert(1.3f, shotBubble.transform.DOLocalMove(shotBubbleTarget.transform.localPosition, 0.5f)
                    .SetEase(Ease.Linear))
                .Insert(1.8f, shotBubble.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(1.8f, explodeBubbleTop.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(1.8f, explodeBubbleBottom.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1.01f), 0.5f, 8, 0.1f))
                .Insert(1.8f, aimingLine.DOFade(0, 0.3f));
        }

        private Sequence CreateExplodeSequence() {
            var sequence = TweenFactory.UISequence()
            .Insert(0, explosionStar.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutElastic))
            .Insert(0, explosionStar.DOFade(0, 0.1f).From())
            .Insert(0, explosionText.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutElastic))
            .Insert(0, explosionText.DOFade(0, 0.3f).From())
            .Insert(0, shotBubble.transform.DOScale(0, 0.1f))
            .Insert(0, explodeBubbleTop.transform.DOScale(0, 0.1f))
            .Insert(0, explodeBubbleBottom.transform.DOScale(0, 0.1f));

            // Every shard's tweens use From. Each shard starts at explosionCenter with zero scale
            // and full alpha, then settles at its placed position, scale and alpha within 0.2s.
            foreach (var shard in shards) {
                sequence.Insert(0, shard.DOFade(1, 0.05f).From());
                sequence.Insert(0, shard.transform.DOLocalMove(explosionCenter.localPosition, 0.2f).From());
                sequence.Insert(0, shard.transform.DOScale(0, 0.05f).From());
            }

            sequence.Insert(0, droppedBubble.transform.DOLocalRotate(new Vector3(0, 0, -90), 0.4f).SetEase(Ease.Linear));
            sequence.Insert(0, droppedBubble.transform.DOLocalMoveX(dropBubbleTarget.localPosition.x, 0.4f).SetEase(Ease.Linear));
            // InBack with overshoot 2.5 first moves the bubble away from the target along Y before
            // it heads there. X moves linearly, so together they give a drop curve.
            sequence.Insert(0, droppedBubble.transform.DOLocalMoveY(dropBubbleTarget.localPosition.y, 0.4f).SetEase(Ease.InBack, 2.5f));
            sequence.Insert(0.3f, droppedBubble.DOFade(0, 0.1f));
            // An empty callback at 2s stretches this stage to 2s, so the exploded state stays on
            // screen after the last tween ends at 0.4s.
            sequence.InsertCallback(2f, () => { });
            return sequence;
        }
    }
}
