using UnityEngine;

namespace fenlevio.gameplay{
	public class GoldenHelicopterMotionBehaviour:MonoBehaviour{

		private const float TENDENCY_EXERTION_SPEED_LIMIT = 60f;

		public Rigidbody2D rigidbodyHere;

		public HingeJoint2D hingeJointHere;

		private float _highestJointSpeedOnSwing;
		private bool _swingClockwise;

		private void FixedUpdate () {
			var current = hingeJointHere.jointSpeed;
			var currentAbs = Mathf.Abs(current);
			if(currentAbs > _highestJointSpeedOnSwing)
				_highestJointSpeedOnSwing = currentAbs;
			// A joint speed of exactly zero never counts as a direction switch.
			if ((_swingClockwise && current < 0) || (!_swingClockwise && current > 0)){
				// Swing switch from clockwise to counter clockwise or vice/versa
				_swingClockwise = !_swingClockwise;
				if(_highestJointSpeedOnSwing < TENDENCY_EXERTION_SPEED_LIMIT){
					// Swing wasn't strong enough, add force to make it one period more swing. 
					var direction = _swingClockwise ? -1 : 1;
					// Weaker swings get a bigger push: a peak of 40 gives torque 0.2, and a peak
					// near 60 gives almost none.
					rigidbodyHere.AddTorque(direction * (60 - _highestJointSpeedOnSwing) * 0.01f);
				}
				// Reset so each swing's peak is measured on its own.
				_highestJointSpeedOnSwing = 0;
			}
		}
	}
}
