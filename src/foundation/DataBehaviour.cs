using System;
using UnityEngine;

namespace fenlevio.foundation
{
	/// <summary>
	/// A behaviour that shows one data object; BaseEngine links the two.
	/// </summary>
	public class DataBehaviour<TD> : MonoBehaviour
	{
		// Set at run time by the engine, never from scene data.
		[NonSerialized] public TD data;

		public void DeactivateGameObject()
		{
			gameObject.SetActive(false);
		}

		public void DestroyGameObject()
		{
			Destroy(gameObject);
		}
	}
}
