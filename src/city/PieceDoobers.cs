/*
 * Builds DOTween sequences that animate pooled copies of collectable pieces between screen
 * positions. Setup must run first, because it stores the set panel whose pieces are copied and the
 * UI config used to display them. Each public method spawns pieces from piecePool and returns a
 * sequence that despawns them when it completes; the list methods stagger one sub-sequence per
 * item. A reveal moves a piece onto its panel slot and marks that slot Collected, while the fly
 * methods arc pieces along a curved two-point path and shrink them away.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;
using DG.Tweening;


namespace fenlevio.city
{
	public class PieceDoobers : MonoBehaviour
	{
		/// <summary>
		/// Pool that every animation here spawns its pieces from and despawns them back to in
		/// OnComplete.
		/// </summary>
		public CollectablePiecePool piecePool;

		private ICollectionSetPanel _setPanel;
		private CollectablePieceUIConfig _uiConfig;

		/// <summary>
		/// CURVE_FORCE scales the horizontal distance into a sideways offset for the path's control
		/// point, and CURVE_POINT_POSITION sets how far along the straight line that point sits.
		/// </summary>
		private const float CURVE_FORCE = 0.4f;
		private const float CURVE_POINT_POSITION = 0.4f;


		public void Setup(ICollectionSetPanel setPanel, CollectablePieceUIConfig uiConfig)
		{
			_setPanel = setPanel;
			_uiConfig = uiConfig;
		}

		/// <summary>
		/// Each duplicate starts at delay * i, leaves the badge, gathers at a scattered point
		/// around parent, then flies to the progress bar; with delay 0.1 and three duplicates, they
		/// start at 0, 0.1 and 0.2.
		/// </summary>
		public Sequence DooberDuplicatesCountUp(List<ConvertUnclaimedResult> duplicates,
			Vector3 badgePosition, Vector3 progressBarPosition,
			Transform parent, float duration, float delay, float pause)
		{
			Sequence seq = TweenFactory.UISequence();
			for (int i = 0; i < duplicates.Count; i++)
			{
				ConvertUnclaimedResult duplicate = duplicates[i];
				seq.
				Insert(
					delay * i,
					DooberFlyTo(duplicate.rarity,
						duplicate.slotPath,
						badgePosition,
						RevealMiddlePosition(i, duplicates.Count, parent.transform.position),
						progressBarPosition,
						parent, duration, pause)
				);
			}

			return seq;
		}

		public Sequence DooberFlyTo(CollectionsRarity rarity, CollectableSlotPath path, Vector3 fromPosition,
			Vector3 midPos, Vector3 toPosition, Transform screenMiddleForReveal, float duration, float pause)
		{
			int collectionIndex = path.collectionIndex;
			int collectableIndex = path.collectableIndex;

			// The copy is styled with the given rarity and stays hidden until the returned
			// sequence's OnStart activates it.
			CollectablePiece piece = SpawnPooledPieceCopy(collectionIndex, collectableIndex, screenMiddleForReveal);
			piece.ShowData(rarity, false, false, collectionIndex, collectableIndex, null, _uiConfig);
			piece.ChangeState(CollectablePieceState.Available, false, 0.5f);
			piece.gameObject.SetActive(false);

			return
				InternalDooberFlyPieceUpAndDespawn(
				piece,
				fromPosition,
				toPosition,
				midPos,
				duration, pause);
		}

		/// <summary>
		/// One piece is spawned for each unit of each reward's amount, all copied from panel slot
		/// 0,0 and restyled by rarity, so a reward with amount 3 sends three pieces.
		/// </summary>
		public Sequence DooberDuplicatesCountDown(List<RewardItemConfig> rewards, Vector3 fromPos, Vector3 toPos,
			Transform parent, float duration, float delay)
		{
			Sequence seq = TweenFactory.UISequence();
			for (int i = 0; i < rewards.Count; i++)
			{
				RewardItemConfig reward = rewards[i];
				for (int j = 0; j < reward.amount; j++)
				{
					CollectablePiece piece = SpawnPooledPieceCopy(0, 0, parent);
					piece.ShowData(reward.GetCollectionsRarity(), false, false, 0, 0, null, _uiConfig);
					piece.gameObject.SetActive(false);

					// The inner offset is delay * j, so each extra unit of one reward waits
					// one more delay interval, while rewards differ by delay * i.
					seq.
					Insert(
						delay * i + delay * j,
						InternalDooberFlyPieceToAndDespawn(
							piece,
							fromPos,
							toPos,
							duration));
				}
			}

			return seq;
		}

		private Sequence InternalDooberFlyPieceToAndDespawn(CollectablePiece piece,
			Vector3 fromPosition, Vector3 toPosition, float duration)
		{
			// Control point example: going from x=0 to x=10, the point at 0.4 along the line is
			// x=4, and the offset 10*0.4 adds 4, giving x=8, so the path bows toward the direction
			// of travel.
			float horizontalDir = toPosition.x - fromPosition.x;
			float horizontalPosition = horizontalDir * CURVE_FORCE;
			Vector3 curveForcePosition = Vector3.Lerp(fromPosition, toPosition, CURVE_POINT_POSITION);
			curveForcePosition.x += horizontalPosition;

			Vector3[] path = new Vector3[] { curveForcePosition, toPosition };

			// The original scale is captured here so it can be restored before the piece returns
			// to the pool, because OnStart overwrites it with 0.25.
			piece.transform.position = fromPosition;
			Vector3 previousScale = piece.transform.localScale;

			// Timing as fractions of duration: the piece follows the path over the whole duration
			// while growing to 0.6 by 0.6, bumps to 0.75 by 0.7, then shrinks to 0 from 0.8 to
			// 1.1, so the shrink runs 0.1 past the end of the path.
			return
				TweenFactory.UISequence()
				.OnStart(() =>
				{
					piece.gameObject.SetActive(true);
					piece.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
				})
				.Insert(0f, piece.transform.DOPath(path, duration, PathType.CatmullRom, PathMode.Sidescroller2D))
				.Insert(0f, piece.transform.DOScale(0.6f, duration * 0.6f))
				.Insert(duration * 0.6f, piece.transform.DOScale(0.75f, duration * 0.1f))
				.Insert(duration * 0.8f, piece.transform.DOScale(0f, duration * 0.3f))
				.OnComplete(() =>
					{
						piece.transform.localScale = previousScale;
						piecePool.Despawn(piece);
					});
		}

		public Sequence DooberRevealPieceList(List<ConvertUnclaimedResult> list, Transform screenMiddleForReveal, Vector3 badgePosition)
		{
			Sequence seq = TweenFactory.CityMapSequence();
			for (int i = 0; i < list.Count; i++)
			{
				ConvertUnclaimedResult piece = list[i];
				seq.
				Insert(
					0.05f * i,
					DooberSinglePieceReveal(piece.slotPath, screenMiddleForReveal.transform,
						badgePosition, 
						RevealMiddlePosition(i, list.Count, screenMiddleForReveal.transform.position))
				);
			}

			return seq;
		}

		public Sequence DooberSinglePieceReveal(CollectableSlotPath destPath,
			Transform parent, Vector3 fromPos, Vector3 middlePos)
		{
			int collectionIndex = destPath.collectionIndex;
			int collectableIndex = destPath.collectableIndex;
			CollectablePiece revealPiece = SpawnPooledPieceCopy(collectionIndex, collectableIndex, parent);
			float strengthFrom = revealPiece.puzzleStrength;
			float strengthTo = revealPiece.uiConfig.GetDescriptionForItemState(CollectablePieceState.Collected).puzzleStrength;

			revealPiece.ChangeState(CollectablePieceState.Available, false, 0.5f);
			revealPiece.transform.position = fromPos;
			revealPiece.transform.localScale = new Vector3(0f, 0f, 0f);

			CollectablePiece targetPiece = _setPanel.GetPiece(collectionIndex, collectableIndex);

			Sequence sequence = TweenFactory.UISequence();
			float targetScale = revealPiece.uiConfig.GetDescriptionForRowView(CollectionRowState.Available).scale;
			// Timeline: a random tilt of up to 10 degrees; from 0.1 to 0.6, a move to middlePos
			// and growth to 1.1; from 0.6, a white tint; from 1.1, the reveal, puzzle strength
			// toward the Collected value, and a grayscale tint; from 1.6, a flight to the slot;
			// from 2.0, an ease to the row scale, ending at 2.2 seconds.
			return
				sequence
				.Insert(0, revealPiece.transform.DORotate(new Vector3(0f, 0f, Random.Range(-10f, 10f)), 0.1f))
				.Insert(0.1f, revealPiece.transform.DOMove(middlePos, 0.5f, false))
				.Insert(0.1f, revealPiece.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f))
				.Insert(0.6f, revealPiece.puzzleMaterial.DOColor(Color.white, "_TintColor", 0.5f))
				.Insert(0.6f, revealPiece.puzzleMaterial.DOColor(Color.white, "_BgColor", 0.5f))
				.Insert(1.1f, DOTween.To(x => revealPiece.puzzleMaterial.SetFloat("_Revealed", x), 0f, 1f, 0.5f))
				.Insert(1.1f, DOTween.To(x => revealPiece.puzzleMaterial.SetFloat("_PuzzleStrength", x),
					strengthFrom, strengthTo, 0.5f))
				.Insert(1.1f, revealPiece.puzzleMaterial.DOColor(_uiConfig.grayscaleColor, "_TintColor", 0.5f))

				.Insert(1.6f, revealPiece.transform.DOMove(targetPiece.transform.position, 0.5f, false))
				.Insert(1.6f, revealPiece.transform.DORotate(new Vector3(0f, 0f, 0f), 0.5f))
				.Insert(2.0f, revealPiece.transform.DOScale(targetScale, 0.2f).
					SetEase(Ease.InBack))
				.OnComplete(() =>
					{
						// The panel's own piece turns Collected only after the copy has landed on
						// it.
						targetPiece.ChangeState(CollectablePieceState.Collected, false, 0.5f);
						piecePool.Despawn(revealPiece);
					});
		}

		private Sequence InternalDooberFlyPieceUpAndDespawn(CollectablePiece revealPiece,
			Vector3 fromPos, Vector3 toPosition, Vector3 middlePos, float duration, float pause)
		{
			float horizontalDir = toPosition.x - fromPos.x;
			float horizontalPosition = horizontalDir * CURVE_FORCE;
			Vector3 curveForcePosition = Vector3.Lerp(fromPos, toPosition, CURVE_POINT_POSITION);
			curveForcePosition.x += horizontalPosition;
			Vector3[] path = new Vector3[] { curveForcePosition, toPosition };
			Vector3 previousScale = revealPiece.transform.localScale;
			revealPiece.transform.position = fromPos;
			revealPiece.ChangeState(CollectablePieceState.Available, false, 0.5f);
			// The duration is split 40/60 between gathering and flight, with the pause between
			// them; for example, with duration 1 and pause 0.5, the flight starts at 0.9 and the
			// final shrink ends at 1.56.
			float preparationTime = 0.4f * duration;
			float movementTime = 0.6f * duration;
			Sequence sequence = TweenFactory.UISequence();
			return
				sequence
				.OnStart(() =>
				{
					revealPiece.gameObject.SetActive(true);
					revealPiece.transform.localScale = new Vector3(0f, 0f, 0f);
				})
				.Insert(0, revealPiece.transform.DORotate(new Vector3(0f, 0f, Random.Range(-10f, 10f)), preparationTime))
				.Insert(0, revealPiece.transform.DOMove(middlePos, preparationTime, false))
				.Insert(0, revealPiece.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), preparationTime))
				// Wait a pause, just for aesthetics
				.Insert(pause + preparationTime, revealPiece.transform.DOPath(path, movementTime, PathType.CatmullRom, PathMode.Sidescroller2D))
				.Insert(pause + preparationTime, revealPiece.transform.DOScale(0.6f, movementTime * 0.6f))
				.Insert(pause + preparationTime + movementTime * 0.6f, revealPiece.transform.DOScale(0.75f, movementTime * 0.1f))
				.Insert(pause + preparationTime + movementTime * 0.8f, revealPiece.transform.DOScale(0f, movementTime * 0.3f))
				.OnComplete(() =>
					{
						revealPiece.transform.localScale = previousScale;
						piecePool.Despawn(revealPiece);
					});
		}

		/// <summary>
		/// Spaces items 0.5 apart and shifts them left by total*0.25, then adds random jitter of up
		/// to 0.25 in x and 0.75 in y; total 4 gives base x offsets of -1, -0.5, 0 and 0.5.
		/// </summary>
		private Vector3 RevealMiddlePosition(int index, int total, Vector3 middlePos)
		{
			Vector3 extraForFirst = new Vector3(middlePos.x + 0.5f * index - total * 0.25f +
			                                    Random.Range(-0.25f, 0.25f),
				middlePos.y + Random.Range(-0.75f, 0.75f),
				middlePos.z);
			return extraForFirst;
		}

		/// <summary>
		/// Needs Setup to have supplied the panel, because the new piece copies the visual state of
		/// the panel's piece at these indices.
		/// </summary>
		private CollectablePiece SpawnPooledPieceCopy(int collectionSetIndex, int collectionIndex, Transform parent = null)
		{
			CollectablePiece piece = piecePool.Spawn(parent);
			piece.CopyFrom(_setPanel.GetPiece(collectionSetIndex, collectionIndex));
			return piece;
		}
	}
}
