/*
 * Creates and destroys segmented connections between two grid nodes. CreateConnection spawns a
 * pooled behaviour and links the culling info of both nodes and the connection. It then builds the
 * anchors and the number of strands the config asks for, and configures culling from their bounds.
 * DestroyConnection undoes the culling links and anchors in a coroutine and waits for the
 * disconnect animation. Only then does it return the behaviour to the pool. Subclasses supply the
 * pool, anchor handling, strand count and length ratio.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	[UsedImplicitly]
	public abstract class SegmentedConnectionEngine<TBehavior, TConfig, TData> : BaseHexGridEngine,
	                                                                             ISegmentedConnectionEngine<TBehavior,
		                                                                             TConfig, TData>
		where TBehavior : SegmentedConnectionBehaviour<TBehavior, TData>
		where TConfig : BaseTransformableConfig
		where TData : SegmentedConnectionData<TBehavior, TData>
	{
		protected abstract BehaviourPool<TBehavior> pool { get; }

		protected abstract void CreateAnchor(SegmentedConnectionAnchorData data);
		protected abstract void RemoveAnchor(SegmentedConnectionAnchorData data);
		protected abstract float GetDistanceRatio(TConfig config);
		protected abstract int GetStrandCount(TConfig config);
		
		public void CreateConnection(TConfig config, TData data)
		{
			var behavior = pool.Spawn(transform);
			// Only the first two connected nodes are used, so the list needs at least two entries.
			var firstData  = data.connectedGridNodes[0];
			var secondData = data.connectedGridNodes[1];
			var firstGridNodeBehaviour  = GetBehaviourFromData<GridNodeBehaviour>(firstData);
			var secondGridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(secondData);

			var connectedRigidBody = firstGridNodeBehaviour.rigidbody2DHere;
			var connectedRigidBody1 = secondGridNodeBehaviour.rigidbody2DHere;
			var firstCullingInfo  = firstData.PhysicsCullingInfo;
			var secondCullingInfo = secondData.PhysicsCullingInfo;
			// The config position is offset from this engine's transform and becomes the middle
			// point of every strand's curve.
			var middlePoint       = transform.position + config.transform.pos.ToVector3();
			
			// Culling links are made in both directions, and only when all three infos exist;
			// otherwise none are made.
			if (firstCullingInfo != null && secondCullingInfo != null &&  data.PhysicsCullingInfo != null) {
				firstCullingInfo.AddConnectedObject(data.PhysicsCullingInfo);
				secondCullingInfo.AddConnectedObject(data.PhysicsCullingInfo);
				data.PhysicsCullingInfo.AddConnectedObject(firstCullingInfo);
				data.PhysicsCullingInfo.AddConnectedObject(secondCullingInfo);
			}

			AttachBehaviourToData<TBehavior, TData>(data, behavior);
			config.transform.ApplyTo(behavior.transform);

			foreach (var anchor in data.anchors)
			{
				CreateAnchor(anchor);
			}

			int strands = GetStrandCount(config);

			for (int i = 0; i < strands; i++)
			{
				// Each Connect call adds one more strand along the same curve. A strand count of 3
				// gives three parallel chains.
				behavior.Connect(connectedRigidBody, connectedRigidBody1, middlePoint, GetDistanceRatio(config));
			}

			// The bounds start at the middle point and grow to cover both end bodies, and only the
			// lowest y goes to culling. For example, a middle at y=2 with ends at y=0 and y=-1
			// passes -1.
			var bounds = new Bounds(middlePoint, Vector3.zero);
			bounds.Encapsulate(connectedRigidBody.transform.position);
			bounds.Encapsulate(connectedRigidBody1.transform.position);
			if (data.PhysicsCullingInfo != null) {
				data.PhysicsCullingInfo.Configure(behavior, bounds.min.y);
			}
		}

		public void DestroyConnection(TData data)
		{
			StartCoroutine(DestroyConnectionRoutine(data));
		}

		/// <summary>
		/// The behaviour is detached from the data right away. It is despawned only after its
		/// disconnect animation ends.
		/// </summary>
		IEnumerator DestroyConnectionRoutine(TData data)
		{
			var behavior = DetachDataBehaviour<TData, TBehavior>(data);
			
			var gridNode1Info = data.connectedGridNodes[0].PhysicsCullingInfo;
			var gridNode2Info = data.connectedGridNodes[1].PhysicsCullingInfo;
			if (gridNode1Info != null && gridNode2Info != null && data.PhysicsCullingInfo != null) {
				gridNode1Info.DisconnectFrom(data.PhysicsCullingInfo);
				gridNode2Info.DisconnectFrom(data.PhysicsCullingInfo);
				data.PhysicsCullingInfo.DisconnectFrom(gridNode1Info);
				data.PhysicsCullingInfo.DisconnectFrom(gridNode2Info);
			}

			foreach (var anchor in data.anchors)
			{
				RemoveAnchor(anchor);
			}
			
			yield return behavior.PlayDisconnectAnimation();
			pool.Despawn(behavior);
		}
	}
}
