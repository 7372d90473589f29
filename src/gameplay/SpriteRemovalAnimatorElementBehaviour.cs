/*
 * Pooled copy of a sprite. Setup copies a source renderer's transform, sprite, colour and sorting,
 * and PlayRemovalAnimation fades the copy out.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SpriteRemovalAnimatorElementBehaviour : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;

        public void Setup(SpriteRenderer sourceRenderer)
        {
            var sourceTransform = sourceRenderer.transform;
            transform.position = sourceTransform.position;
            // Position and rotation are world values, but scale is copied as local scale. The size
            // matches only when both parents scale the same way.
            transform.localScale = sourceTransform.localScale;
            transform.rotation = sourceTransform.rotation;
            spriteRenderer.sprite = sourceRenderer.sprite;
            spriteRenderer.color = sourceRenderer.color;
            spriteRenderer.sortingOrder = sourceRenderer.sortingOrder;
            spriteRenderer.sortingLayerID = sourceRenderer.sortingLayerID;
        }

        public Coroutine PlayRemovalAnimation()
        {
            return StartCoroutine(CreateAndPlayTween());
        }

        private IEnumerator CreateAndPlayTween()
        {
            // The sequence waits 0.2 seconds, then fades alpha to zero over 0.3, for half a second
            // in total. The returned coroutine ends when the sequence completes.
            yield return TweenFactory.GameplaySequence().SetAutoKill(true).SetRecyclable(true)
                .Insert(0.2f, spriteRenderer.DOFade(0f, 0.3f)).WaitForCompletion();
        }
    }
}
