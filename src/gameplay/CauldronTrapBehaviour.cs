using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// This script is a behaviour for the trigger of the cauldron. Basically the trigger
	/// forwards the events to the parent cauldron behaviour.
	/// </summary>
	public class CauldronTrapBehaviour : MonoBehaviour
	{
		public CauldronBehaviour cauldron;

		/// <summary>
		/// Objects that are already inactive are ignored, so pieces being disabled are not
		/// collected.
		/// </summary>
		void OnTriggerEnter2D(Collider2D otherCollider)
		{
			if (!otherCollider.gameObject.activeInHierarchy)
			{
				return;
			}
			cauldron.HandleCollision(otherCollider);
		}
	}
}
