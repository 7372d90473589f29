using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace fenlevio
{
	public static class ButtonExtensions
	{
		/// <summary>
		/// Runs action on every click of the button.
		/// </summary>
		public static void AddClickListener(this Button button, Action action)
		{
			button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), action.Target, action.Method));
		}
	}
}
