/*
 * Holds one hinge's settings: its rotation step in degrees, the bubble it pins, whether it is
 * golden, and its culling info.
 */
namespace fenlevio.gameplay
{
	using UnityEngine;
	using foundation;
	
	public class RotatingHingeData : BehaviourData<RotatingHingeBehaviour>, ICullableData
	{
		public bool isGolden = false;
		public float degreesPerRotation;
		public BubbleData connectedBubble;

		public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
	}
}
