using System;
using fenlevio.foundation;
using fenlevio.game_field;
using fenlevio.game_field.foundation;
using fenlevio.layout;
using fenlevio.layout.foundation;
using fenlevio.level;
using fenlevio.reward.foundation;
using fenlevio.utility;
using UnityEngine;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
	/// <summary>
	/// State for a sliding bouncer: the hinge it slides along, plus the information used to skip
	/// its physics off-screen.
	/// </summary>
	public class SlidingBouncerData : BehaviourData<SlidingBouncerBehaviour>, ICullableData
	{
		public HingeData hinge;
		public PhysicsCullingInfo PhysicsCullingInfo { get; set; }

		public SlidingBouncerData()
		{ }
	}
}
