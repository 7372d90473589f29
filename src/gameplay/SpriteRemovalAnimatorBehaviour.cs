/*
 * Plays a fade-out copy of a sprite. Each call spawns a pooled element under this object, copies
 * the sprite's look onto it, waits for its animation and then returns it to the pool.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SpriteRemovalAnimatorBehaviour : MonoBehaviour
    {
        public SpriteRemovalAnimatorElementPool elementPool;

        public static SpriteRemovalAnimatorBehaviour FindInstance()
        {
            // If none exists in the scene, this logs an error and still returns null.
            var instance = FindObjectOfType<SpriteRemovalAnimatorBehaviour>();
            if (!instance)
            {
                SBDebug.LogError("Could not find SpriteRemovalAnimatorBehaviour.", null);
            }

            return instance;
        }

        public void PlayRemovalAnimation(SpriteRenderer spriteRenderer)
        {
            StartCoroutine(CreatePlayAndRemoveElement(spriteRenderer));
        }

        private IEnumerator CreatePlayAndRemoveElement(SpriteRenderer spriteRenderer)
        {
            var element = elementPool.Spawn(transform);
            element.Setup(spriteRenderer);

            yield return element.PlayRemovalAnimation();

            elementPool.Despawn(element);
        }
    }
}
