using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// A debug screen listing named on/off settings, one toggle each (copies of togglePrefab
	/// under content); subclasses say which names, their current state and what a change does.
	/// </summary>
	public abstract class DebugOptionsToggleListRoot : ModalSceneRoot
	{
		public Button dismissButton;
		public RectTransform content;
		public Toggle togglePrefab;

		protected abstract IEnumerable<string> GetNames();

		protected abstract bool IsOn(string name);

		protected abstract void HandleToggled(string name, bool isOn);

		protected void Start()
		{
			dismissButton.onClick.AddListener(Dismiss);
			foreach (string name in GetNames())
			{
				string toggleName = name;
				Toggle toggle = Instantiate(togglePrefab);
				toggle.transform.SetParent(content, false);
				toggle.name = toggleName;
				Text label = toggle.GetComponentInChildren<Text>();
				if (label != null)
				{
					label.text = toggleName;
				}
				toggle.isOn = IsOn(toggleName);
				toggle.onValueChanged.AddListener(isOn => HandleToggled(toggleName, isOn));
			}
			togglePrefab.gameObject.SetActive(false);
		}
	}
}
