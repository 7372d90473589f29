/*
 * Generic tab panel in which each entry pairs an on graphic with an off button. Start wires each
 * button to select its tab, runs OnStart, then selects the default tab. Selecting shows the chosen
 * entry's on graphic and every other entry's off button, calls HandleTabVisiblity for each entry,
 * then OnTabSelected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio
{
	public abstract class BaseTabsPanel<TPanelEntry> : MonoBehaviour where TPanelEntry : BaseTabsPanel<TPanelEntry>.BaseTabsPanelEntry
	{
		[System.Serializable]
		public class BaseTabsPanelEntry
		{
			public RectTransform tabOn;
			public Button tabOff;
		}

		public List<TPanelEntry> tabs = new List<TPanelEntry>();

		private void Start()
		{
			for (int tabIndex = 0; tabIndex < tabs.Count; ++tabIndex)
			{
				// Copied to a local so each click lambda captures its own entry rather than the
				// shared loop index.
				TPanelEntry tab = tabs[tabIndex];
				tab.tabOff.AddClickListener(() => SelectTab(tab));
			}

			OnStart();
			SelectDefaultTab();
		}

		protected void SelectTab(TPanelEntry tab)
		{
			foreach (var _tab in tabs)
			{
				// Compares by reference. Passing an entry not in tabs hides every on graphic.
				SetTabVisible(_tab, _tab == tab);
			}

			OnTabSelected(tab);
		}

		private void SetTabVisible(TPanelEntry tab, bool isVisible)
		{
			tab.tabOn.gameObject.SetActive(isVisible);
			tab.tabOff.gameObject.SetActive(!isVisible);
			HandleTabVisiblity(tab, isVisible);
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void SelectDefaultTab()
		{
			// Throws if tabs is empty.
			SelectTab(tabs[0]);
		}

		protected virtual void HandleTabVisiblity(TPanelEntry tab, bool isVisible)
		{
		}

		protected abstract void OnTabSelected(TPanelEntry tab);
	}
}
