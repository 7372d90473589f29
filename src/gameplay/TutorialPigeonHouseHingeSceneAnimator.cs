/*
 * Plays a tutorial clip as one DOTween sequence with each tween at an absolute time. A bubble is
 * fired three times while the yellow cluster rocks. Then the wing swings, a screw spins into the
 * explosion spot, the explosion and hinge pop in, the yellow bubbles shake and the hinge pulses.
 * Rest positions and scales are read when the sequence is built, so build it while the scene is at
 * rest.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialPigeonHouseHingeSceneAnimator : TutorialSceneAnimator
    {
        public Image hinge;
        public Image flyingScrew;
        public Image wing;
        public Image explosion;
        public Image yellowBubble1;
        public Image yellowBubble2;
        public Image yellowBubble3;
        
        public Transform wingContainer;
        public Transform wingContainerTarget;
        public Transform shotBubble;
        public Transform shotBubbleTarget;
		public Transform yellowContainer;
        
        public override Sequence CreateAnimationSequence()
        {
            // Read once so every shot resets to the same spot; each 0.5 s shot lands just as its
            // reset fires (1→1.5, 2.5→3, 4→4.5 s).
            Vector3 shotBubbleOrigin = shotBubble.localPosition;
            // Base for the three 0.3 s pulses up to 1.5× and back (6.5–8.3 s), so the hinge always
            // ends at this scale.
            Vector3 hingeOrigin = hinge.transform.localScale;
            
            // Only positions matter, not insert order. The cluster rocks to +10°, then −10°, then
            // back to 0° by 6 s. From() tweens run from the given value to the current one, so the
            // wing, screw, explosion and hinge fade or grow in. The screw reaches the explosion at
            // 6 s, and the empty callback at 9 s holds the end.
            return TweenFactory.UISequence()
				.Insert(1f , shotBubble.DOLocalMove(shotBubbleTarget.localPosition, 0.5f, false).SetEase(Ease.Linear) )
				.InsertCallback(1.5f, ( () =>
				{
					shotBubble.localPosition = shotBubbleOrigin;
				})) 
				.Insert(2.5f, shotBubble.DOLocalMove(shotBubbleTarget.localPosition, 0.5f, false).SetEase(Ease.Linear) )
				.InsertCallback(3f, ( () =>
				{
					shotBubble.localPosition = shotBubbleOrigin;
				})) 
				.Insert(4f , shotBubble.DOLocalMove(shotBubbleTarget.localPosition, 0.5f, false).SetEase(Ease.Linear) )
				.InsertCallback(4.5f, ( () =>
				{
					shotBubble.localPosition = shotBubbleOrigin;
				}))
				.Insert(0f  , yellowContainer.DOLocalRotate(new Vector3(0,0,10), 1.5f,RotateMode.Fast).SetEase(Ease.OutSine) )
				.Insert(1.5f, yellowContainer.DOLocalRotate(new Vector3(0,0,-10), 3f,RotateMode.Fast).SetEase(Ease.InOutSine) )
				.Insert(4.5f, yellowContainer.DOLocalRotate(new Vector3(0,0,0), 1.5f,RotateMode.Fast).SetEase(Ease.InSine) )
                .Insert(5.5f, wing.DOFade(0,0.1f).From())
				.Insert(5.5f, wingContainer.DOLocalRotate(wingContainerTarget.localEulerAngles, 0.3f, RotateMode.Fast))
				.Insert(5.7f, flyingScrew.DOFade(0, 0.05f).From())
                .Insert(5.7f, flyingScrew.transform.DOLocalRotate(new Vector3(0,0,1000),0.3f,RotateMode.FastBeyond360))
                .Insert(5.7f, flyingScrew.transform.DOLocalMove(explosion.transform.localPosition,0.3f))
				.Insert(6f, explosion.transform.DOScale(0,0.3f).SetEase(Ease.OutElastic).From())
                .Insert(6f, explosion.DOFade(0, 0.1f).From())
                .Insert(6.3f, explosion.DOFade(0, 0.2f))
                .Insert(5.9f, flyingScrew.DOFade(0,0.1f))
                .Insert(6f, hinge.DOFade(0,0.1f).From())
                .Insert(6f, yellowBubble1.transform.DOPunchPosition(Vector3.left * 10, 0.5f, 10))
                .Insert(6f, yellowBubble2.transform.DOPunchPosition(Vector3.right * 10, 0.5f, 10))
                .Insert(6f, yellowBubble3.transform.DOPunchPosition(Vector3.left * 10, 0.5f, 10))
                .Insert(6.5f, hinge.transform.DOScale(hingeOrigin*1.5f, 0.3f).SetEase(Ease.InOutSine))
				.Insert(6.8f, hinge.transform.DOScale(hingeOrigin, 0.3f).SetEase(Ease.InOutSine))
				.Insert(7.1f, hinge.transform.DOScale(hingeOrigin*1.5f, 0.3f).SetEase(Ease.InOutSine))
				.Insert(7.4f, hinge.transform.DOScale(hingeOrigin, 0.3f).SetEase(Ease.InOutSine))
				.Insert(7.7f, hinge.transform.DOScale(hingeOrigin*1.5f, 0.3f).SetEase(Ease.InOutSine))
				.Insert(8f, hinge.transform.DOScale(hingeOrigin, 0.3f).SetEase(Ease.InOutSine))
				.InsertCallback(9, (() =>
				{
					
				}));
        }
    }
}
