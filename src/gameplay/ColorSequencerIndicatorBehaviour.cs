/*
 * Spins the indicator by the given Euler-angle step on each OptimizedUpdate call.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ColorSequencerIndicatorBehaviour : MonoBehaviour
	{
		public void OptimizedUpdate(Vector3 rotation)
		{
			transform.Rotate(rotation);
		}
	}
}
