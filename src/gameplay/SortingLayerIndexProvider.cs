using UnityEngine;

namespace fenlevio.gameplay {
    public static class SortingLayerIndexProvider {
        private const int LOWEST_MANAGED_SORTING_INDEX = 100;

        //We use a big number so there is no chance of colliding with layers that have been manually set.
        private static int _layerSortingIndex = LOWEST_MANAGED_SORTING_INDEX;

        /// <summary>
        /// Call when reloading a level so managed orders start again at 100 rather than keep
        /// climbing.
        /// </summary>
        public static void Reset() {
            _layerSortingIndex = LOWEST_MANAGED_SORTING_INDEX;
        }

        public static void ApplyNextIndexToSpriteRenderer(SpriteRenderer spriteRenderer) {
            spriteRenderer.sortingOrder = _layerSortingIndex;
            _layerSortingIndex++;
        }
    }
}
