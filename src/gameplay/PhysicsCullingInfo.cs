/*
 * Tracks one cullable object's simulation level and the objects linked to it, and passes each
 * level change on to its behaviour. Moving to full simulation lifts each connected object to at
 * least static simulation. Disconnect removes this instance from its neighbours' lists and then
 * empties its own list.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class PhysicsCullingInfo
	{
		enum SimulationState
		{
			None,
			NotSimulated,
			StaticSimulated,
			FullSimulated
		}

		public readonly List<PhysicsCullingInfo> connectedCullableObjects = new List<PhysicsCullingInfo>();
		SimulationState                          _currentSimulationState;
		public float                             initialYPos;
		public ICullableBehaviour                cullableBehaviour;

		public void Configure(ICullableBehaviour cullableBehaviour, float initialYPos)
		{
			this.initialYPos = initialYPos;
			this.cullableBehaviour = cullableBehaviour;
		}

		public void SetNotSimulated()
		{
			_currentSimulationState = SimulationState.NotSimulated;
			cullableBehaviour.SetNotSimulated();
		}

		public void SetStaticSimulated()
		{
			// The enum order acts as the ranking, so this can only raise the level: an object that
			// is already full simulated stays that way.
			if (_currentSimulationState < SimulationState.StaticSimulated)
			{
				_currentSimulationState = SimulationState.StaticSimulated;
				cullableBehaviour.SetStaticSimulated();
			}
		}

		public void SetFullSimulated()
		{
			// Unlike SetStaticSimulated there is no guard here, so a repeat call applies the
			// behaviour state again and touches each connected object again.
			_currentSimulationState = SimulationState.FullSimulated;
			cullableBehaviour.SetFullSimulated();

			for (int i = 0; i < connectedCullableObjects.Count; i++)
			{
				var connectedCullableObject = connectedCullableObjects[i];
				connectedCullableObject.SetStaticSimulated();
			}
		}

		public void AddConnectedObject(PhysicsCullingInfo physicsCullingInfo)
		{
			connectedCullableObjects.Add(physicsCullingInfo);
		}

		public void Disconnect()
		{
			// Each neighbour drops this instance before the local list is cleared, so no neighbour
			// keeps a reference back to it.
			for (int i = 0; i < connectedCullableObjects.Count; i++)
			{
				var otherConnectedInstance = connectedCullableObjects[i];
				otherConnectedInstance.DisconnectFrom(this);
			}

			connectedCullableObjects.Clear();
		}

		public void DisconnectFrom(PhysicsCullingInfo physicsCullingInfo)
		{
			connectedCullableObjects.Remove(physicsCullingInfo);
		}
	}
}
