/*
 * Pool of GoodShotEffect behaviours that caches the prefab's rect size in Start.
 * GoodShotsEffectsEngine uses this size to offset and clamp each effect, and the size is zero
 * until Start has run.
 */
using UnityEngine;
using UnityEngine.Assertions;
using fenlevio.foundation;

namespace fenlevio.gameplay {

	public class GoodShotsEffectsPool : BehaviourPool<GoodShotEffect> {

		private Vector2 _goodShotEffectSize;

		protected override void Start() {
			base.Start();
			this._goodShotEffectSize = new Vector2(prefab.rectTransform.rect.width, prefab.rectTransform.rect.height);
		}

		public Vector2 GetGoodShotEffectSize() {
			return _goodShotEffectSize;
		}
	}
}
