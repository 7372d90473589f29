/*
 * Shows or hides its game object by switching its active state.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class GameplayHingeRemovalView : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
