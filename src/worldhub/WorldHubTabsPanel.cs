/*
 * Specialises BaseTabsPanel with an empty entry type and lets callers select a tab by its position
 * in tabs.
 */
using System;
using fenlevio.worldhub;

namespace fenlevio.worldhub
{
    public class WorldHubTabsPanel: BaseTabsPanel<WorldHubTabsPanel.Entry>
    {
        [Serializable]
        public class Entry : BaseTabsPanelEntry
        {

        }
        
        /// <summary>
        /// The override is empty, so this panel adds no behaviour here.
        /// </summary>
        protected override void OnTabSelected(Entry tab)
        {
        }

        public void SelectTab(int tab)
        {
            SelectTab(tabs[tab]);
        }
    }
}
