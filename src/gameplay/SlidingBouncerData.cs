/*
 * Stores data for a SlidingBouncerBehaviour: a public hinge field and a settable
 * PhysicsCullingInfo exposed through ICullableData.
 */
using System;
using fenlevio.foundation;
using UnityEngine;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
	public class SlidingBouncerData : BehaviourData<SlidingBouncerBehaviour>, ICullableData
	{
		public HingeData hinge;
		public PhysicsCullingInfo PhysicsCullingInfo { get; set; }

		public SlidingBouncerData()
		{ }
	}
}
