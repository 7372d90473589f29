using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The points a rope is drawn through, read from the rope's link bodies.
	/// </summary>
	public class PhysicsRopeDescription : MonoBehaviour
	{
		private Rigidbody2D[] _pointRigidBodies = new Rigidbody2D[0];

		public Vector3[] points = new Vector3[0];

		public void SetPointRigidBodies(Rigidbody2D[] pointRigidBodies)
		{
			_pointRigidBodies = pointRigidBodies;
			points = new Vector3[pointRigidBodies.Length];
			UpdatePointsFromRigidBodies();
		}

		/// <summary>
		/// A link that is gone keeps its last point.
		/// </summary>
		public void UpdatePointsFromRigidBodies()
		{
			for (int i = 0; i < _pointRigidBodies.Length; i++)
			{
				if (_pointRigidBodies[i] != null)
				{
					points[i] = _pointRigidBodies[i].transform.position;
				}
			}
		}
	}
}
