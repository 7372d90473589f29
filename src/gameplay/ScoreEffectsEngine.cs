/*
 * Shows floating score effects and merges a new award into a live effect when their rectangles
 * overlap. ShowEarnedScore clamps the award into view, then either updates a nearby effect or
 * starts a coroutine that spawns a pooled one. An updated effect is tweened to a re-clamped
 * position and tilt. The coroutine keeps its effect in scoreEffectsInUse while it plays, and that
 * list is all that FindScoreEffectNearby searches. When the effect finishes, the coroutine returns
 * it to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Displays earned score effects and merges effects that show up close together.
	/// </summary>
	public class ScoreEffectsEngine : BaseEffectsEngine, IScoreEffectsEngine
	{
		/// <summary>
		/// Snapshot of one award. Its position is worked out once, in the constructor, by
		/// GetCenterOfMass over the award's grid nodes.
		/// </summary>
		public struct EarnedScoreVO
		{
			public readonly int                      score;
			public readonly ScoreEarningReason       scoreEarningReason;
			public readonly GridNodesExplosionReason explosionReason;
			public readonly List<GridNodeData>       gridNodes;
			public readonly Vector3                  position;

			public EarnedScoreVO(int score, ScoreEarningReason scoreEarningReason,
				                   GridNodesExplosionReason explosionReason, List<GridNodeData> gridNodes)
			{
				this.score               = score;
				this.scoreEarningReason  = scoreEarningReason;
				this.explosionReason     = explosionReason;
				this.gridNodes           = gridNodes;
				this.position            = GetCenterOfMass(gridNodes);
			}
		}

		public GameBoardSizeHelper gameBoardSizeHelper;
		public ScoreEffectsPool    scoreEffectsPool;

		/// <summary>
		/// Effects currently playing. Each is added on spawn and removed after its effect ends, so
		/// only these can absorb a new award.
		/// </summary>
		List<ScoreEffect> scoreEffectsInUse = new List<ScoreEffect>();
		
		public void ShowEarnedScore(EarnedScoreVO earnedScoreVO)
		{
			var pos  = earnedScoreVO.position;
			var size = GetScaledScoreSize(earnedScoreVO.score);
			// Clamped using the size of this award alone, so the overlap search checks where a new
			// effect would appear.
			pos = gameBoardSizeHelper.GetClampedPositionInView(size, pos);

			var existingScoreEffect = FindScoreEffectNearby(earnedScoreVO.score, pos);
			if (existingScoreEffect != null) {
				existingScoreEffect.UpdateScore(earnedScoreVO);
				// The merged effect moves to the new award's clamped position, not its old one.
				// Size, position and tilt there are all worked out from the merged TotalScore.
				var newSize = GetScaledScoreSize(existingScoreEffect.TotalScore);
				var newPos  = gameBoardSizeHelper.GetClampedPositionInView(newSize, pos);
				var roll    = gameBoardSizeHelper.GetTiltDependingOnPos(newSize, pos);
				
				// Move and rotation are joined into one sequence, so both run over the same 0.1
				// seconds.
				TweenFactory.GameplaySequence()
				            .Join(existingScoreEffect.transform.DOMove(newPos, 0.1f))
				            .Join(existingScoreEffect.transform.DORotate(new Vector3(0, 0, roll), 0.1f));
			} else {
				StartCoroutine(ScoreEffectRoutine(earnedScoreVO, pos));
			}
		}

		IEnumerator ScoreEffectRoutine(EarnedScoreVO earnedScoreVO, Vector3 pos)
		{
			var scoreEffect = scoreEffectsPool.Spawn(transform);
			scoreEffectsInUse.Add(scoreEffect);
			
			scoreEffect.transform.position = pos;
			// Sized from the new award before StartEffect runs, so the tilt does not depend on a
			// pooled effect's earlier total.
			var totalScoreSize             = GetScaledScoreSize(earnedScoreVO.score);
			float tiltRotation             = gameBoardSizeHelper.GetTiltDependingOnPos(totalScoreSize, pos);
			scoreEffect.transform.localRotation = Quaternion.Euler(0, 0, tiltRotation);

			yield return scoreEffect.StartEffect(earnedScoreVO);
			scoreEffectsPool.Despawn(scoreEffect);
			scoreEffectsInUse.Remove(scoreEffect);
		}

		/// <summary>
		/// Returns the first in-use effect whose rectangle overlaps a rectangle of this award's
		/// size at pos, or null if none does. Rect takes the position as its corner, not its
		/// centre, for both rectangles.
		/// </summary>
		ScoreEffect FindScoreEffectNearby(int score, Vector3 pos)
		{
			Rect rectNearbyNewScoreEffect = new Rect(pos, GetScaledScoreSize(score));
			Rect existingScoreEffectRect  = new Rect();
			for (int i = 0; i < scoreEffectsInUse.Count; i++)
			{
				existingScoreEffectRect.position = (Vector2) scoreEffectsInUse[i].transform.position;
				existingScoreEffectRect.size     = scoreEffectsInUse[i].GetCurrentScoreExtent();
				if (rectNearbyNewScoreEffect.Overlaps(existingScoreEffectRect))
				{
					return scoreEffectsInUse[i];
				}
			}

			return null;
		}

		Vector2 GetScaledScoreSize(int points)
		{
			// The prefab label size times the prefab's scale for this score. For example, a 100x40
			// label at scale 1.5 gives 150x60.
			return scoreEffectsPool.GetScoreEffectPrefabSize() * scoreEffectsPool.GetScoreScale(points);
		}
	}
}
