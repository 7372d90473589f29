using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The normal hinge: a static body at the hinge's position with a HingeJoint2D to the held
	/// body, so that body can swing around the hinge but not fall.
	/// </summary>
	public class HingeBehaviour : BaseHingeBehaviour
	{
		private HingeJoint2D _hingeJoint;

		public override void ConnectRigidbody2D(Rigidbody2D rigidbody2D)
		{
			// Reconnecting needs Disconnect first; a second joint would pin the body twice.
			if (_hingeJoint != null)
			{
				throw new UnityException("Trying to connect a hinge twice");
			}

			_hingeJoint = gameObject.AddComponent<HingeJoint2D>();
			// The hinge's own body (the joint requires one) stays where the hinge is.
			_hingeJoint.attachedRigidbody.bodyType = RigidbodyType2D.Static;
			_hingeJoint.connectedBody = rigidbody2D;
		}

		public override void Disconnect()
		{
			if (_hingeJoint != null)
			{
				// Destroy keeps the component until the end of the frame; disabling it lets the
				// body go at once.
				_hingeJoint.enabled = false;
				Object.Destroy(_hingeJoint);
				_hingeJoint = null;
			}
		}
	}
}
