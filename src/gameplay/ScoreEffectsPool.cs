/*
 * Pool of score effects that can also size an effect before it is spawned. It reads the prefab's
 * label rectangle and asks the prefab for its score-to-scale rule.
 */
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Pool for score effects
	/// </summary>
	[UsedImplicitly]
	public class ScoreEffectsPool : BehaviourPool<ScoreEffect> {

		public Vector2 GetScoreEffectPrefabSize()
		{
			var rect = prefab.label.rectTransform.rect;
			return new Vector2(rect.width, prefab.label.rectTransform.rect.height);
		}

		public float GetScoreScale(int points)
		{
			return prefab.GetScoreScale(points);
		}
	}
}
