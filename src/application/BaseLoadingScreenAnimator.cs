/*
 * Base for loading screen animators. Subclasses supply the show and hide coroutines, while the
 * shared methods attach the object under a loading root with a canvas sorting order, detach it, or
 * destroy it and unload unused assets.
 */
using UnityEngine;

namespace fenlevio.application
{
	public abstract class BaseLoadingScreenAnimator : MonoBehaviour
	{
		public Canvas canvas;

		public abstract Coroutine PlayShowAnimation();
		public abstract Coroutine PlayHideAnimation();

		public void AttachToLoadingRoot(Transform loadingRoot, int sortingOrder)
		{
			transform.SetParent(loadingRoot, false);
			canvas.sortingOrder = sortingOrder;
		}

		public void Unparent()
		{
			transform.SetParent(null, false);
		}

		public void Destroy()
		{
			GameObject.Destroy(gameObject);
			Resources.UnloadUnusedAssets();
		}
	}
}
