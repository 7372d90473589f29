/*
 * Tab strip for customization that turns the base class's entry selection into a Tab value,
 * broadcasts it through tabSwitchOccured, and starts on the All tab.
 */
using System;
using DG.Tweening;
using Alsanor.Signals;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using fenlevio.foundation;
using Random = UnityEngine.Random;

namespace fenlevio.city
{
    public class CharacterCustomizationTabsPanel : BaseTabsPanel<CharacterCustomizationTabsPanel.Entry>
    {
        public Signal<Tab> tabSwitchOccured = new Signal<Tab>();

        protected override void OnTabSelected(Entry tab)
        {
            // Listeners receive only the enum value, not the entry.
            tabSwitchOccured.Dispatch(tab.type);
        }

        protected override void SelectDefaultTab()
        {
            // The default is the first configured entry whose type is All.
            SelectTab(tabs.Find(x => x.type == Tab.All));
        }

        /// <summary>
        /// CharacterCustomizationItemListPanel orders items for All and for Owned only. Any other
        /// value logs an error and produces an empty list.
        /// </summary>
        public enum Tab
        {
            All,
            Owned
        }

        /// <summary>
        /// Serializable so that entries and their type can be set in the Unity inspector.
        /// </summary>
        [Serializable]
        public class Entry : BaseTabsPanelEntry
        {
            public Tab type;
        }
    }
}
