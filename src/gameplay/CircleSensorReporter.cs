using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Every physics step, reports each active collider within radius of this object on the
	/// configured layers.
	/// </summary>
	public class CircleSensorReporter : MonoBehaviour
	{
		public float radius = 0.5f;

		public Signal<Collider2D> sensorSignal = new Signal<Collider2D>();

		private int _layerMask;

		public void Configure(string[] layerNames)
		{
			_layerMask = LayerMask.GetMask(layerNames);
		}

		private void FixedUpdate()
		{
			if (_layerMask == 0)
			{
				return;
			}

			var colliders = Physics2D.OverlapCircleAll(transform.position, radius, _layerMask);
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i].gameObject.activeInHierarchy)
				{
					sensorSignal.Dispatch(colliders[i]);
				}
			}
		}
	}
}
