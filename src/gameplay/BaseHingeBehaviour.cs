using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A hinge pins the body it is connected to at the hinge's position.
	/// </summary>
	public abstract class BaseHingeBehaviour : DataBehaviour<HingeData>
	{
		public virtual void ConnectRigidbody2D(Rigidbody2D rigidbody2D)
		{
		}

		public virtual void Disconnect()
		{
		}
	}
}
