/*
 * Plays a tutorial clip as three sub-sequences appended one after another, so each one's times
 * count from the end of the previous one. The shot phase shows the aiming line, sends a yellow
 * bubble to its target and wobbles it with its two neighbours. The first explosion pops the yellow
 * bubbles, bursts the yellow shards and moves the pixie along a curve. The second moves the pixie
 * again, turns it round and pops the pink bubbles with their shards, and a 1.5 s hold ends the
 * clip.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialPixieSceneAnimator : TutorialSceneAnimator
    {
        [Header("Yellow Explosion Section")] public Image aimingLine;
        public Transform shotBubbleTarget;
        public Image yellowBubbleShot;
        public Image yellowBubbleLeft;
        public Image yellowBubbleRight;
        public Image yellowExplosionStar;
        public Image yellowExplosionText;
        public List<Image> yellowShardList;
        
        [Header("Pixie")]
        public Image pixie;
        public Transform pixieTarget1;
        public Transform pixieTarget2;
        public Sprite pixieFrontSprite;
        public Sprite pixieBackSprite;
        
        [Header("Purple Explosion Section")]
        public Image pinkExplosionStar;
        public Image pinkExplosionText;
        public List<Image> pinkBubbles;
        public List<Image> pinkShardList;
        
        

        public override Sequence CreateAnimationSequence()
        {
            // Each sub-sequence lasts until its last tween ends: shoot 1.6+0.5 = 2.1 s, first
            // explosion 0.5+0.3 = 0.8 s, second 1.4+0.3 = 1.7 s. With the 1.5 s hold, the clip
            // lasts 6.1 s.
            return TweenFactory.UISequence()
                .Append((CreateShootSequence()))
                .Append((CreateFirstExplodeSequence()))
                .Append((CreateSecondExplodeSequence()))
                .AppendInterval(1.5f);
        }

        private Sequence CreateShootSequence()
        {
            // Set directly when the sequence is built, not when it plays, so the line is hidden
            // from the start until its fade-in at 1 s.
            aimingLine.color = new Color(1, 1, 1, 0);
            // The callback at 0 sets the front sprite, so each play starts facing front even after
            // the second explosion has set the back sprite.
            Sequence sequence = TweenFactory.UISequence()
                .InsertCallback(0, () => { pixie.sprite = pixieFrontSprite; })
                .Insert(1, aimingLine.DOFade(1, .3f))
                .Insert(1.3f,yellowBubbleShot.transform.DOLocalMove(shotBubbleTarget.transform.localPosition,.3f).SetEase(Ease.Linear))
                .Insert(1.6f, yellowBubbleShot.transform.DOPunchScale((new Vector3(1.01f, 1.01f, 1.01f)), .5f, 8, 0.1f))
                .Insert(1.6f, yellowBubbleLeft.transform.DOPunchScale((new Vector3(1.01f, 1.01f, 1.01f)),.5f, 8, 0.1f))
                .Insert(1.6f,yellowBubbleRight.transform.DOPunchScale((new Vector3(1.01f, 1.01f, 1.01f)), .5f, 8, 0.1f))
                .Insert(1.6f, aimingLine.DOFade(0, .3f))
                    ;

            return sequence;
        }

        private Sequence CreateFirstExplodeSequence()
        {
            // Separate X and Y moves with InQuad and OutQuad eases send the pixie to pixieTarget1
            // on a curve rather than a straight line.
            Sequence sequence = TweenFactory.UISequence()
                .Insert(0f, yellowExplosionStar.transform.DOScale(0f, 0.3f).SetEase(Ease.OutElastic).From())
                .Insert(0f, yellowExplosionStar.DOFade(0, 0.1f).From())
                .Insert(0f, yellowExplosionText.transform.DOScale(0f, 0.3f).SetEase(Ease.OutElastic).From())
                .Insert(0f, yellowExplosionText.DOFade(0, 0.3f).From())
                .Insert(0f,yellowBubbleShot.transform.DOScale(0,0.1f))
                .Insert(0f,yellowBubbleLeft.transform.DOScale(0,0.1f))
                .Insert(0f,yellowBubbleRight.transform.DOScale(0,0.1f))
                .Insert(0.5f,yellowExplosionStar.DOFade(0, 0.1f))
                .Insert(0.5f, yellowExplosionText.DOFade(0, 0.3f))
                .Insert(0,pixie.transform.DOLocalMoveX(pixieTarget1.localPosition.x,.5f).SetEase(Ease.InQuad))
                .Insert(0,pixie.transform.DOLocalMoveY(pixieTarget1.localPosition.y,.5f).SetEase(Ease.OutQuad));
            foreach (Image shard in yellowShardList)
            {
                // From() tweens start each shard at alpha 1, zero size and the parent's local
                // origin, then bring it out to its laid-out place within 0.4 s; it fades out from
                // 0.3 to 0.4 s.
                sequence.Insert(0, shard.DOFade(1, .05f).From())
                    .Insert(0, shard.transform.DOLocalMove(Vector3.zero,.4f).From())
                    .Insert(0, shard.transform.DOScale(0,.05f).From())
                    .Insert(0.3f, shard.DOFade(0, .1f))
                    ;
            }
            return sequence;
        }
        
        private Sequence CreateSecondExplodeSequence()
        {
            
            // The pixie jumps to pixieTarget2 in 0.1 s at 0.4 s and swaps to its back sprite at
            // that moment; the pink explosion follows at 0.9 s and fades from 1.4 s.
            Sequence sequence = TweenFactory.UISequence()
                .Insert(0.4f,pixie.transform.DOLocalMove(pixieTarget2.localPosition,.1f).SetEase(Ease.Linear))
                .InsertCallback(0.4f,() => { pixie.sprite = pixieBackSprite; })
                .Insert(0.9f, pinkExplosionStar.transform.DOScale(0f, 0.3f).SetEase(Ease.OutElastic).From())
                .Insert(0.9f, pinkExplosionStar.DOFade(0, 0.1f).From())
                .Insert(0.9f, pinkExplosionText.transform.DOScale(0f, 0.3f).SetEase(Ease.OutElastic).From())
                .Insert(0.9f, pinkExplosionText.DOFade(0, 0.3f).From())
                .Insert(1.4f, pinkExplosionStar.DOFade(0, 0.1f))
                .Insert(1.4f, pinkExplosionText.DOFade(0, 0.3f));

            foreach (Image pinkBubble in pinkBubbles)
            {
                // Each pink bubble shrinks to nothing in 0.1 s as the pink explosion appears.
                sequence.Insert(0.9f,pinkBubble.transform.DOScale(0,0.1f))
                        .Insert(0.9f,pinkBubble.transform.DOScale(0,0.1f));
            }
            

            foreach (Image shard in pinkShardList)
            {
                // Same burst as the yellow shards, shifted to start with the pink explosion at 0.9
                // s and fade out from 1.2 s.
                sequence.Insert(0.9f, shard.DOFade(1, .05f).From())
                    .Insert(0.9f, shard.transform.DOLocalMove(Vector3.zero,.4f).From())
                    .Insert(0.9f, shard.transform.DOScale(0,.05f).From())
                    .Insert(1.2f, shard.DOFade(0, .1f))
                    ;
            }
            return sequence;
        }

    }
}
