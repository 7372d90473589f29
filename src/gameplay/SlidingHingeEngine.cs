/*
 * Places sliding hinges, the anchors they slide between and the rails joining those anchors, and
 * removes them again. BuildAnchorStructure first creates every anchor of one structure, then links
 * neighbouring anchors with a single rail per pair, and records the anchors as a group.
 * ConnectSlidingHingeToAnchor later adds hinges to the group that holds their anchor. Destroy
 * takes a hinge out of its group, and when a group loses its last hinge all of its anchors play
 * their fall effect. Each hinge and anchor view is looked up through its data object.
 */
using UnityEngine;
using System.Collections;
using fenlevio.foundation;
using System.Collections.Generic;
using System;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Keeps one HingeToAnchorStructure per built anchor structure, shared between building,
	/// connecting and destroying.
	/// </summary>
	public class SlidingHingeEngine: BaseHexGridEngine, ISlidingHingeEngine
	{
		public SlidingHingeBehaviour slidingHingePrefab;
										       
		public SlidingHingeBehaviour goldenSlidingHingePrefab;
										       
		public SlidingHingeAnchorBehaviour slidingHingeAnchorPrefab;
											   
		public SlidingHingeAnchorRail slidingHingeAnchorRailPrefab;
											   
		public TwoHalfsExplosionEffectPool TwoHalfsExplosionPool;
												       
		private readonly List<HingeToAnchorStructure> _anchorStructures = new List<HingeToAnchorStructure>();


		public void Create(HingeData hinge)
		{
			var hingeBehaviour = InstantiateSlidingHinge(hinge);

			if(hingeBehaviour != null)
			{
				ConnectHinge(hinge, hingeBehaviour);
			}
		}

		/// <summary>
		/// Connects a placed hinge to its bubble's or bouncer's body and links it to its data. The
		/// normal hinges' engine uses it as well.
		/// </summary>
		public static void ConnectHinge(HingeData hinge, BaseHingeBehaviour hingeBehaviour)
		{
			// Either connectedBubble or connectedBouncer must be set. The bubble is used when both
			// are set, and a connected bubble also gets its rotation frozen.
			Rigidbody2D rb = null;

			if( hinge.connectedBubble != null )
			{
				BubbleBehaviour bubble = GetBehaviourFromData<BubbleBehaviour>(hinge.connectedBubble);
				rb = bubble.rigidbody2DHere;
				rb.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
			else if( hinge.connectedBouncer != null )
			{
				SlidingBouncerBehaviour bouncer = GetBehaviourFromData<SlidingBouncerBehaviour>(hinge.connectedBouncer);
				rb = bouncer.rigidbody2DHere;
			}

			hingeBehaviour.transform.position = rb.transform.position;
			hingeBehaviour.ConnectRigidbody2D(rb);
			AttachBehaviourToData<BaseHingeBehaviour, HingeData>(hinge, hingeBehaviour);
		}

		public void Destroy(HingeData hinge)
		{
			// Has to run while the hinge is still listed in its group, so that the group's last
			// hinge can trigger the anchors' fall.
			CheckForStructureDestruction(hinge);

			BaseHingeBehaviour behaviour = GetBehaviourFromData<BaseHingeBehaviour>(hinge);
				behaviour.Disconnect();
				// The coroutine runs on this engine rather than on the hinge, so deactivating the
				// hinge on the next line does not cut the explosion short.
				StartCoroutine(ExplosionRoutine(behaviour.transform.position));
				DetachDataBehaviour<HingeData, BaseHingeBehaviour>(hinge).DeactivateGameObject();
		}
		public Vector2 GetHingePosition(HingeData hingeData)
		{
			BaseHingeBehaviour behaviour = GetBehaviourFromData<BaseHingeBehaviour>(hingeData);
			return behaviour.transform.position;
		}
		public void BuildAnchorStructure(List<SlidingHingeAnchorCreationData> anchorStructure)
		{
			// The stored group keeps only the anchor data; this is what AddHingeToAnchorStructure
			// searches later.
			List<SlidingHingeAnchorData> anchorsData = anchorStructure.ConvertAll(a => a.slidingHingeAnchorData);
			_anchorStructures.Add(new HingeToAnchorStructure { anchors = anchorsData });

			// All anchors must exist before any rail is made, because CreateSlidingHingeRail looks
			// up the views of both ends. An anchor with zero or one neighbour is the end of a
			// rail, so its stopper sprite is shown.
			for(int cnt = 0; cnt < anchorStructure.Count; cnt++)
			{
				SlidingHingeAnchorCreationData anchorCreationData = anchorStructure[cnt];
				CreateSlidingHingeAnchor(anchorCreationData.slidingHingeAnchorData, anchorCreationData.position, anchorCreationData.anchorNeighbours.Count <= 1);
			}

			List<SlidingHingeRail> railStructures = new List<SlidingHingeRail>();

			for(int i = 0; i < anchorStructure.Count; i++)
			{
				SlidingHingeAnchorCreationData anchor = anchorStructure[i];

				foreach(SlidingHingeAnchorCreationData neighbour in anchor.anchorNeighbours)
				{
					// Rails are matched by an unordered id pair. If anchors 1 and 2 list each
					// other, visiting 1 adds (1,2); visiting 2 then finds (1,2) through the
					// swapped comparison, so only one rail is drawn.
					SlidingHingeRail rail = railStructures.Find((SlidingHingeRail r) => r.Equals(anchor.id, neighbour.id));

					if(rail == null)
					{
						railStructures.Add(new SlidingHingeRail
						{
							anchorId = anchor.id,
							connectedAnchorId = neighbour.id
						});
						CreateSlidingHingeRail(anchor.slidingHingeAnchorData, neighbour.slidingHingeAnchorData);
					}
				}
			}
		}

		public void ConnectSlidingHingeToAnchor(HingeData slidingHingeData, SlidingHingeAnchorData slidingHingeAnchorData)
		{
			var slidingHingeAnchorBehaviour = GetBehaviourFromData<SlidingHingeAnchorBehaviour>(slidingHingeAnchorData);
			var hingeBehaviour = GetBehaviourFromData<BaseHingeBehaviour>(slidingHingeData);
			var slidingHingeBehaviour = hingeBehaviour as SlidingHingeBehaviour;

			// Non-sliding hinge views skip the starting anchor, but they still join the anchor's
			// group.
			if(slidingHingeBehaviour)
			{
				slidingHingeBehaviour.SetStartingSlidingHingeAnchor(slidingHingeAnchorBehaviour);

			}
			AddHingeToAnchorStructure(slidingHingeData, slidingHingeAnchorData);
		}
		public void SetSlidingHingeAppearanceActive(HingeData slidingHingeData, bool active)
		{
			var hingeBehaviour = GetBehaviourFromData<BaseHingeBehaviour>(slidingHingeData);
			var slidingHingeBehaviour = hingeBehaviour as SlidingHingeBehaviour;
			
			if(slidingHingeBehaviour)
			{
				slidingHingeBehaviour.spriteRenderer.gameObject.SetActive(active);
			}
		}

		private void CreateSlidingHingeAnchor(SlidingHingeAnchorData slidingHingeAnchorData, Vector3 position, bool isStopperActive)
		{
			var slidingHingeAnchor = Instantiate(slidingHingeAnchorPrefab) as SlidingHingeAnchorBehaviour;
			slidingHingeAnchor.transform.parent = transform;
			slidingHingeAnchor.transform.localPosition = position;
			slidingHingeAnchor.anchorStopperSprite.gameObject.SetActive(isStopperActive);

			AttachBehaviourToData<SlidingHingeAnchorBehaviour, SlidingHingeAnchorData>(slidingHingeAnchorData, slidingHingeAnchor);
		}

		private void CreateSlidingHingeRail(SlidingHingeAnchorData slidingHingeAnchorData, SlidingHingeAnchorData neighbourSlidingHingeAnchorData)
		{
			var slidingHingeAnchorBehaviour = GetBehaviourFromData<SlidingHingeAnchorBehaviour>(slidingHingeAnchorData);
			var neighbourSlidingHingeAnchorBehaviour = GetBehaviourFromData<SlidingHingeAnchorBehaviour>(neighbourSlidingHingeAnchorData);

			// Each end records the other, so a rail's neighbour link exists on both anchors.
			slidingHingeAnchorBehaviour.anchorNeighbors.Add(neighbourSlidingHingeAnchorBehaviour);
			neighbourSlidingHingeAnchorBehaviour.anchorNeighbors.Add(slidingHingeAnchorBehaviour);

			// The rail is a child of the first anchor and is added only to that anchor's rail
			// list.
			var slidingHingeAnchorRail = Instantiate(slidingHingeAnchorRailPrefab, slidingHingeAnchorBehaviour.transform);

			if(slidingHingeAnchorRail != null)
			{
				// The rail is stretched from its sprite's height to the anchor distance. For
				// example, a sprite 0.5 tall and anchors 2 apart give a y scale of 4. The rail
				// sits at half the offset from its parent and points along the offset.
				var direction = (neighbourSlidingHingeAnchorBehaviour.transform.position - slidingHingeAnchorBehaviour.transform.position);
				var originLength = slidingHingeAnchorRail.spriteRenderer.bounds.size.y;
				var distance = direction.magnitude;
				var yScale = distance / originLength;

				slidingHingeAnchorRail.transform.localPosition = direction / 2;
				slidingHingeAnchorRail.transform.up = direction;
				slidingHingeAnchorRail.transform.localScale = new Vector3(1f, yScale, 1f);
				slidingHingeAnchorBehaviour.slidingHingeAnchorRails.Add(slidingHingeAnchorRail);
			}
		}

		private BaseHingeBehaviour InstantiateSlidingHinge(HingeData hingeData)
		{
			SlidingHingeBehaviour hingePrefab = !hingeData.isGolden ? slidingHingePrefab : goldenSlidingHingePrefab;
			
			return Instantiate(hingePrefab, transform);
		}

		/// <summary>
		/// The hinge goes into the first group whose anchors include this anchor. If no group has
		/// it, the hinge is never tracked, and destroying it cannot make any anchors fall.
		/// </summary>
		private void AddHingeToAnchorStructure(HingeData slidingHingeData, SlidingHingeAnchorData anchor)
		{
			for(int i = 0; i < _anchorStructures.Count; i++)
			{
				var anchorStructure = _anchorStructures[i];

				if(anchorStructure.anchors.Contains(anchor))
				{
					anchorStructure.hinges.Add(slidingHingeData);
					break;
				}
			}
		}
		private void CheckForStructureDestruction(HingeData hinge)
		{
			// Removes the hinge from every group in turn until one group becomes empty. That
			// group's anchors fall, and the group is dropped from the list.
			for(int i = _anchorStructures.Count - 1; i >= 0; i--)
			{
				var anchorStructure = _anchorStructures[i];

				if(anchorStructure.hinges.Remove(hinge) && anchorStructure.hinges.Count == 0)
				{
					DestroyStructure(anchorStructure.anchors);
					_anchorStructures.RemoveAt(i);
					break;
				}
			}
		}

		private IEnumerator ExplosionRoutine(Vector3 position)
		{
			var explosionBehaviour = TwoHalfsExplosionPool.Spawn(transform);
			explosionBehaviour.transform.position = position;
			yield return explosionBehaviour.StartEffectAnimation();
			TwoHalfsExplosionPool.Despawn(explosionBehaviour);
		}
		/// <summary>
		/// Only plays each anchor's fall effect; the anchor data stay attached to their views.
		/// </summary>
		private static void DestroyStructure(List<SlidingHingeAnchorData> anchorDatas)
		{
			for(int i = 0; i < anchorDatas.Count; i++)
			{
				var anchorData = anchorDatas[i];
				var anchorBehaviour = GetBehaviourFromData<SlidingHingeAnchorBehaviour>(anchorData);

				anchorBehaviour.StartFallEffect();
			}
		}
		private class HingeToAnchorStructure
		{
			/// <summary>
			/// A set, so connecting the same hinge twice still counts it once toward the group
			/// becoming empty.
			/// </summary>
			public HashSet<HingeData> hinges = new HashSet<HingeData>();
			public List<SlidingHingeAnchorData> anchors = new List<SlidingHingeAnchorData>();
		}
		private class SlidingHingeRail
		{
			public int anchorId;
			public int connectedAnchorId;

			public bool Equals(int otherAnchorId, int otherConnectedAnchorId)
			{
				return anchorId == otherAnchorId && connectedAnchorId == otherConnectedAnchorId
				       || anchorId == otherConnectedAnchorId && connectedAnchorId == otherAnchorId;
			}
		}
	}
}
