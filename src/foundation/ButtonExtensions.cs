using UnityEngine.Events;
using UnityEngine.UI;

namespace fenlevio
{
	public static class ButtonExtensions
	{
		/// <summary>
		/// Runs action on every click of the button.
		/// </summary>
		public static void AddClickListener(this Button button, UnityAction action)
		{
			button.onClick.AddListener(action);
		}
	}
}
