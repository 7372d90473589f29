/*
 * Aims a bubble shot by circle-casting with the bubble's collision radius against the default,
 * grid, bouncer and screen-top layers. The chosen hit is the first one that is not ignored, not
 * too close, and not a pre-collision trigger of a bubble in another colour. A second cast, using
 * the pre-collision radius and only the grid layer, looks for the first bubble of BubbleColor, and
 * that hit replaces the general one when it is nearer. BubbleColor should be set before building
 * the trajectory, because both choices compare against it.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class BubbleAimingLineBuilder : BaseAimingLineBuilder
	{
		public BubbleColor BubbleColor { private get; set; }

		private readonly ContactFilter2D _generalCastFilter2D;
		private readonly ContactFilter2D _sameColorCastFilter2D;
		/// <summary>
		/// Hits beyond this buffer's 20 slots are not reported by the cast.
		/// </summary>
		private readonly RaycastHit2D[] _sameColorCastHits = new RaycastHit2D[20];

		private readonly float _collisionRadius;
		private readonly float _preCollisionRadius;

		public BubbleAimingLineBuilder(float collisionRadius, float preCollisionRadius)
		{
			_collisionRadius = collisionRadius;
			_preCollisionRadius = preCollisionRadius;
			// Triggers are included so that pre-collision triggers are reported; the same-colour
			// filter leaves them out so that only bubble colliders remain.
			_generalCastFilter2D = ContactFilter2DHelper.GetContactFilter(inclusive: true,
				includeLayers: new[] { Layers.DEFAULT, Layers.GRID, Layers.BOUNCERS, Layers.SCREEN_TOP }, useTriggers: true);
			_sameColorCastFilter2D = ContactFilter2DHelper.GetContactFilter(inclusive: true,
				includeLayers: new[] { Layers.GRID }, useTriggers: false);
		}

		protected override bool IsFireballAimingLine()
		{
			return false;
		}

		protected override int PerformCast(RaycastHit2D[] castHits)
		{
			return Physics2D.CircleCast(CurrentPosition, _collisionRadius, CurrentDirection, _generalCastFilter2D,
				castHits, MAX_CAST_DISTANCE);
		}

		protected override bool ChooseFirstAppropriateHit(RaycastHit2D[] rayCastHits, int hitsNumber, out RaycastHit2D hit)
		{
			var sameColorHitsNumber = Physics2D.CircleCast(CurrentPosition, _preCollisionRadius, CurrentDirection,
				_sameColorCastFilter2D,
				_sameColorCastHits, MAX_CAST_DISTANCE);
			RaycastHit2D sameColorHit;
			var brightHit = ChooseFirstAppropriateSameColorHit(_sameColorCastHits, sameColorHitsNumber, BubbleColor,
				out sameColorHit);

			hit = default(RaycastHit2D);
			var hitResult = false;
			// check pre-collision triggers and other colliders that aim can be in contact with without any reactions
			if (hitsNumber > 0)
			{
				for (var i = 0; i < hitsNumber; i++)
				{
					var raycastHit = rayCastHits[i];
					var raycastHitColider = raycastHit.collider;
					var raycastColliderObject = raycastHitColider.gameObject;
					// The owning bubble is read from the trigger's parent, and its trigger only
					// blocks the line when the colours match.
					if (raycastColliderObject.CompareTag(Tags.BUBBLE_PRE_COLLISION_TRIGGER) &&
						raycastColliderObject.transform.parent.GetComponent<BubbleBehaviour>().data.color != BubbleColor)
						continue;
					if (TagsHelper.IsIgnoredByAimingLine(raycastColliderObject))
						continue;
					// Skips hits at the start point, such as the collider the line just bounced
					// off or passed through.
					if (raycastHit.distance <= IGNORE_CLOSE_HIT_DISTANCE)
						continue;

					hit = raycastHit;
					hitResult = true;
					break;
				}
			}

			// prioritize same color bubbles even if there are other bubbles that can fit in the aiming path
			if (brightHit && (!hitResult || (hit.fraction > sameColorHit.fraction)))
			{
				hit = sameColorHit;
				hitResult = true;
			}

			return hitResult;
		}

		private static bool ChooseFirstAppropriateSameColorHit(RaycastHit2D[] rayCastHits, int hitsNumber,
			BubbleColor color, out RaycastHit2D hit)
		{
			hit = default(RaycastHit2D);
			var hitResult = false;
			if (hitsNumber > 0)
			{
				for (var i = 0; i < hitsNumber; i++)
				{
					var raycastHit = rayCastHits[i];
					var raycastHitColider = raycastHit.collider;
					var raycastColliderObject = raycastHitColider.gameObject;
					// Only BUBBLE-tagged objects count here, and close hits are not filtered out.
					var brightBubble = raycastColliderObject.CompareTag(Tags.BUBBLE) &&
						raycastColliderObject.GetComponent<BubbleBehaviour>().data.color == color;
					if (brightBubble)
					{
						hit = raycastHit;
						hitResult = true;
						break;
					}
				}
			}

			return hitResult;
		}
	}
}
