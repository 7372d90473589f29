/*
 * On Awake, gives its sprite renderer the next value from the shared sorting-order counter, so
 * objects that wake later draw above earlier ones.
 */
using UnityEngine;
using UnityEngine.Serialization;
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class ManagedSortingLayerIndexBehaviour : MonoBehaviour {
        public SpriteRenderer spriteRenderer;

        public void Awake() {
            SortingLayerIndexProvider.ApplyNextIndexToSpriteRenderer(spriteRenderer);
        }
	}
}
