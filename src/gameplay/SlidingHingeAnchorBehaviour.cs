/*
 * Scene component for a sliding hinge anchor that holds its sprites, neighbour anchors and rails,
 * and plays a fall-away effect. StartFallEffect runs a coroutine that tweens the anchor sprite,
 * the stopper if shown and each rail downward while fading them. It deactivates the object once
 * the sequence completes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SlidingHingeAnchorBehaviour : DataBehaviour<SlidingHingeAnchorData>
    {
        public SpriteRenderer anchorSprite;
        public SpriteRenderer anchorStopperSprite;
        public List<SlidingHingeAnchorBehaviour> anchorNeighbors = new List<SlidingHingeAnchorBehaviour>();
        public List<SlidingHingeAnchorRail> slidingHingeAnchorRails = new List<SlidingHingeAnchorRail>();

        public void StartFallEffect()
        {
            StartCoroutine(FallEffectRoutine());
        }

        private IEnumerator FallEffectRoutine()
        {
            // The y of the random direction is made non-positive so the sprite never rises, then
            // the vector is scaled to a length of 3 to 5 units.
            Vector2 direction = Random.insideUnitCircle.normalized;
            direction.y = direction.y > 0 ? -1 * direction.y : direction.y;
            direction *= Random.Range(3f, 5f);

            var sequence = TweenFactory.GameplaySequence().SetAutoKill();
            // The sprite moves for 0.5 s, and its fade starts at 0.2 s so it also ends at 0.5 s.
            sequence.Insert(0.2f * 1, anchorSprite.DOFade(0f, 0.3f));
            sequence.Insert(0 * 1, anchorSprite.transform.DOLocalMoveX(direction.x, 0.5f).SetRelative().SetEase(Ease.InSine));
            sequence.Insert(0 * 1, anchorSprite.transform.DOLocalMoveY(direction.y, 0.5f).SetRelative().SetEase(Ease.InBack));

            // The stopper animates only when active in the hierarchy, spinning up to 360 degrees,
            // dropping 4 to 6 units and drifting up to 2 units sideways.
            if (anchorStopperSprite.gameObject.activeInHierarchy)
            {
                sequence.Insert(0.2f * 1, anchorStopperSprite.DOFade(0f, 0.3f));
                sequence.Insert(0 * 1, anchorStopperSprite.transform.DOLocalRotate(new Vector3(0, 0, Random.value * 360), 0.5f).SetEase(Ease.InSine));
                sequence.Insert(0 * 1, anchorStopperSprite.transform.DOLocalMoveY(Random.Range(-4f, -6f), 0.5f).SetRelative().SetEase(Ease.InSine));
                sequence.Insert(0 * 1, anchorStopperSprite.transform.DOLocalMoveX(Random.Range(-2f, 2f), 0.5f).SetRelative().SetEase(Ease.InSine));

            }

            for (int i = 0; i < slidingHingeAnchorRails.Count; i++)
            {
                SlidingHingeAnchorRail slidingHingeAnchorRail = slidingHingeAnchorRails[i];
                // Rails start fading at 0.3 s, and their 0.6 s drop of 6 to 10 units stretches the
                // sequence to 0.6 s whenever any rail is listed.
                sequence.Insert(0.3f * 1, slidingHingeAnchorRail.spriteRenderer.DOFade(0f, 0.3f));
                sequence.Insert(0 * 1, slidingHingeAnchorRail.transform.DOLocalRotate(new Vector3(0, 0, Random.value * 180), 0.6f).SetEase(Ease.InSine));
                sequence.Insert(0 * 1, slidingHingeAnchorRail.transform.DOLocalMoveY(Random.Range(-6f, -10f), 0.6f).SetRelative().SetEase(Ease.InSine));
            }

            yield return sequence.WaitForCompletion();
            // Deactivation waits for the whole sequence, so no tween is cut short.
            gameObject.SetActive(false);
        }
    }
}
