/*
 * Rotates the object about Vector3.back at speed degrees per second using unscaled time, so it
 * keeps spinning when Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio
{
	public class SpinningTransformBehaviour : MonoBehaviour
	{
		public float speed = 60;
		
		private void OnEnable()
		{
			StartCoroutine(SpinningRoutine());
		}
		
		private IEnumerator SpinningRoutine()
		{
			while (true)
			{
				transform.Rotate(Vector3.back, speed * Time.unscaledDeltaTime);
				yield return null;
			}
		}
	}
}
