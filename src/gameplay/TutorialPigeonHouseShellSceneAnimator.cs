/*
 * Plays a tutorial clip in which a bubble is fired three times and the wing swings in at 5.5 s.
 * Then every flying shell fades in at 5.7 s, spins, flies to its paired target and pulses three
 * times. The fixed shot and wing part is built first. AddFlyingShell then adds each shell's tweens
 * to the same sequence at absolute times, so all shells move together.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialPigeonHouseShellSceneAnimator : TutorialSceneAnimator
    {
        public Image[] flyingShells;
        /// <summary>
        /// Paired with flyingShells by index; it needs at least as many entries, and any extra ones
        /// are ignored.
        /// </summary>
        public Transform[] shellTargets;

        public Image wing;
        public Transform wingContainer;
        public Transform wingContainerTarget;
        public Transform shotBubble;
        public Transform shotBubbleTarget;
        public override Sequence CreateAnimationSequence()
        {
            Vector3 shotBubbleOrigin = shotBubble.localPosition;
            // Every shell pulses around the first shell's scale, so flyingShells must not be empty
            // and all shells end at this scale.
            Vector3 shellScale = flyingShells[0].transform.localScale;
            var seq = TweenFactory.UISequence()
                .Insert(1f , shotBubble.DOLocalMove(shotBubbleTarget.localPosition, 0.5f, false).SetEase(Ease.Linear) )
                .InsertCallback(1.5f, ( () =>
                {
                    // Snaps the bubble back once the 0.5 s shot has landed, ready for the next
                    // shot.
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
                .Insert(5.5f, wing.DOFade(0,0.1f).From())
                .Insert(5.5f, wingContainer.DOLocalRotate(wingContainerTarget.localEulerAngles, 0.3f, RotateMode.Fast));

            for (int i = 0; i < flyingShells.Length; i++)
            {
                AddFlyingShell(seq, flyingShells[i], shellTargets[i], shellScale);
            }
            
            // The empty callback at 9 s keeps the sequence running past the last pulse, which ends
            // at 8.3 s.
            seq.InsertCallback(9, (() => 
            {
			    
            }));

            return seq;
        }

        private void AddFlyingShell(Sequence sequence, Image shellImage, Transform target, Vector3 shellScale)
        {
            // The fade-in and the 0.3 s spin and move end at 6 s; pulses of 0.3 s up to 1.5× and
            // back run 6.5–8.3 s.
            sequence.Insert(5.7f, shellImage.DOFade(0, 0.05f).From())
                .Insert(5.7f, shellImage.transform.DOLocalRotate(new Vector3(0, 0, 1000), 0.3f, RotateMode.FastBeyond360))
                .Insert(5.7f, shellImage.transform.DOLocalMove(target.localPosition, 0.3f))
                .Insert(6.5f, shellImage.transform.DOScale(shellScale * 1.5f, 0.3f).SetEase(Ease.InOutSine))
                .Insert(6.8f, shellImage.transform.DOScale(shellScale, 0.3f).SetEase(Ease.InOutSine))
                .Insert(7.1f, shellImage.transform.DOScale(shellScale * 1.5f, 0.3f).SetEase(Ease.InOutSine))
                .Insert(7.4f, shellImage.transform.DOScale(shellScale, 0.3f).SetEase(Ease.InOutSine))
                .Insert(7.7f, shellImage.transform.DOScale(shellScale * 1.5f, 0.3f).SetEase(Ease.InOutSine))
                .Insert(8f, shellImage.transform.DOScale(shellScale, 0.3f).SetEase(Ease.InOutSine));
        }   
    }
}
