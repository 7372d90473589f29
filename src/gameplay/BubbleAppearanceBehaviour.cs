/*
 * Controls how a bubble's two sprite renderers are drawn. It swaps the fake-lighting sprite
 * collection by bubble color, turns lighting and the sorting group off while culled, and sets
 * fixed sorting orders for each placement. When the bubble is shot, a coroutine briefly moves both
 * renderers to the cannon sorting layer with raised orders. It then puts them back on the gameplay
 * elements layer with their earlier orders.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using fenlevio;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
	public class BubbleAppearanceBehaviour : MonoBehaviour {
        public FakeLightingBehaviour fakeLightingBehaviour;
		public BubbleColorSpriteCollectionMap config;
        public SortingGroup sortingGroup;

		/// <summary>
		/// UpdateLighting is called after the swap so the lighting uses the collection for the new
		/// color.
		/// </summary>
		public void Setup (BubbleColor color) {
			fakeLightingBehaviour.spriteCollection = config.GetCollection(color);
            fakeLightingBehaviour.UpdateLighting();
		}

        public void SetAppearanceIsCulled(bool isCulled) {
            fakeLightingBehaviour.enabled = !isCulled;
            sortingGroup.enabled = !isCulled;
        }

        public void ShotAppearanceRoutine() {
            StartCoroutine(LayerDuckingOnShotCoroutine());
        }

        /// <summary>
        /// In each fixed setting, renderer 2 sits one order above renderer 1, so the second sprite
        /// draws on top of the first.
        /// </summary>
        public void SetSortingOrderForCharacter() {
            fakeLightingBehaviour.spriteRenderer1.sortingOrder = 20;
            fakeLightingBehaviour.spriteRenderer2.sortingOrder = 21;
        }

        public void SetSortingOrderForLoaded() {
            fakeLightingBehaviour.spriteRenderer1.sortingOrder = 90;
            fakeLightingBehaviour.spriteRenderer2.sortingOrder = 91;
        }



        /// <summary>
        /// The current orders are saved before they are overwritten with 40/41, so they can be
        /// restored after the 0.09 second wait. The restore always sets the gameplay elements
        /// layer, whatever layer was set before. If the GameObject is deactivated or destroyed
        /// during the wait, the rest of the coroutine does not run.
        /// </summary>
        private IEnumerator LayerDuckingOnShotCoroutine() {
            fakeLightingBehaviour.spriteRenderer1.sortingLayerName = SortingLayers.GAMEPLAY_CANNON;
            fakeLightingBehaviour.spriteRenderer2.sortingLayerName = SortingLayers.GAMEPLAY_CANNON;

            var sortingOrder1 = fakeLightingBehaviour.spriteRenderer1.sortingOrder;
            var sortingOrder2 = fakeLightingBehaviour.spriteRenderer2.sortingOrder;

            fakeLightingBehaviour.spriteRenderer1.sortingOrder = 40;
            fakeLightingBehaviour.spriteRenderer2.sortingOrder = 41;

            yield return new WaitForSeconds(.09f);

            fakeLightingBehaviour.spriteRenderer1.sortingLayerName = SortingLayers.GAMEPLAY_ELEMENTS;
            fakeLightingBehaviour.spriteRenderer2.sortingLayerName = SortingLayers.GAMEPLAY_ELEMENTS;
            
            fakeLightingBehaviour.spriteRenderer1.sortingOrder = sortingOrder1;
            fakeLightingBehaviour.spriteRenderer2.sortingOrder = sortingOrder2;
        }


    }
}
