/*
 * Keeps a hinged golden key swinging by tracking each swing's peak joint speed and, when the swing
 * reverses below 60, adding a torque that grows with the shortfall.
 */
using UnityEngine;

namespace  fenlevio.gameplay 
{
	public class GoldenKeyMotionBehaviour : MonoBehaviour
	{

		public Rigidbody2D rigidbodyHere;
		public HingeJoint2D hingeJointHere;

		float _highestJointSpeedOnSwing = 0;
		bool _swingClockwise = false;

		void FixedUpdate()
		{
			float _jointSpeed = hingeJointHere.jointSpeed;

			float _absSpeed = Mathf.Abs (_jointSpeed);
			if(_absSpeed > _highestJointSpeedOnSwing){
				_highestJointSpeedOnSwing = _absSpeed;
			}

			//detect swing change
			if( (_swingClockwise && _jointSpeed < 0) || (!_swingClockwise && _jointSpeed > 0) ) 
			{
				_swingClockwise = !_swingClockwise;
				if(_highestJointSpeedOnSwing < 60)
				{
					float sign = (!_swingClockwise) ? 1.0f : -1.0f;
					// For example, a peak of 40 gives a torque of magnitude 0.2, from 20 × 0.01.
					rigidbodyHere.AddTorque(sign * (60 - _highestJointSpeedOnSwing) * 0.01f);
				}
				// Reset so that the next swing's peak is measured on its own.
				_highestJointSpeedOnSwing = 0;
			}

		}
	 


	}
}
