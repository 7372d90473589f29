/*
 * Animates a shard flying to a target. Setup picks the first sprite for the colour and builds a
 * reusable sequence that is not auto-killed; the sequence fades in a glow and shrinks the shard.
 * FlyAndDisappearRoutine runs that sequence alongside a curved path to the target. Setup must run
 * before FlyAndDisappearRoutine, which nests _recyclableSequence.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class ShardCollectionEffectBehaviour : BaseCollectionEffectBehaviour
	{
		public BubbleColorSpriteCollectionMap bubbleAppearanceConfig;

		public SpriteRenderer spriteRenderer;
		public SpriteRenderer glowImage;

		private readonly Color _transparentColor = new Color(1f, 1f, 1f, 0f);

		private readonly Vector3[] _pathWaypoints = new Vector3[3];

		private Vector3 _startingScale;

		private Sequence _recyclableSequence;

		private void Awake()
		{
			// Captured once here, so each replay's OnStart restores the scale that the previous
			// run shrank to zero.
			_startingScale = transform.localScale;
		}

		public override void Setup(BubbleColor color, bool isFloaty)
		{
			spriteRenderer.sprite = bubbleAppearanceConfig.GetCollection(color).sprites[0];

			// On the sequence's timeline, the glow fades in from 0.28 to 0.38 s and the shrink
			// runs from 0.35 to 0.55 s, ending after the 0.4 s flight path.
			_recyclableSequence = foundation.TweenFactory.GameplaySequence()
				.OnStart(() => {
					transform.localScale = _startingScale;
					glowImage.color = _transparentColor;
				})
				.Insert(0.35f, transform.DOScale(0f, 0.2f))
				.Insert(0.28f, glowImage.DOFade(1f, 0.1f))
				.SetAutoKill(false);
		}

		protected override IEnumerator FlyAndDisappearRoutine(Vector3 toPosition, Vector3 toDirection, Vector3 velocity)
		{
			// Waypoints are a point 0.1 s along the launch velocity, a point 1.5 units back from
			// the target along the approach direction, and the target itself; CatmullRom curves
			// through all three.
			_pathWaypoints[0] = transform.position + velocity * 0.1f;
			_pathWaypoints[1] = toPosition - toDirection.normalized * 1.50f;
			_pathWaypoints[2] = toPosition;

			var flySequence = foundation.TweenFactory.GameplaySequence()
				.Insert(0f,
					transform
						.DOPath(_pathWaypoints, 0.4f, PathType.CatmullRom, PathMode.Ignore, 3)
						.SetRecyclable()
				)
				.Insert(0f, _recyclableSequence.SetRecyclable());
			yield return flySequence.WaitForCompletion();
		}
	}
}
