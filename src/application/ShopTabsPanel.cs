/*
 * Switches between shop tabs. Each entry pairs a tab panel with whether the buy-coins button stays
 * usable on that tab. The coins tab is the default, and pressing the buy-coins button also opens
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class ShopTabsPanel : BaseTabsPanel<ShopTabsPanel.Entry>
    {
        [Serializable]
        public class Entry : BaseTabsPanelEntry
        {
            public ShopTab panel;
            public bool isBuyCoinButtonRequired;
        }

        public BuyCoinsButton buyCoinsButton;

        /// <summary>
        /// Index into tabs of the coins tab, and it must be in range. Both the default selection
        /// and the buy-coins button use it.
        /// </summary>
        public int coinShopTab;

        protected override void OnStart()
        {
            buyCoinsButton.buyButtonPressedSignal.AddListener(ShowCoinsTab);
        }

        protected override void SelectDefaultTab()
        {
            ShowCoinsTab();
        }

        protected override void OnTabSelected(Entry tab)
        {
            // On tabs that don't require it, the buy-coins button is left visible but made
            // non-interactable.
            buyCoinsButton.buyButton.interactable = tab.isBuyCoinButtonRequired;
        }

        protected override void HandleTabVisiblity(Entry tab, bool isVisible)
        {
            tab.panel.gameObject.SetActive(isVisible);
        }

        public void ShowCoinsTab()
        {
            SelectTab(tabs[coinShopTab]);
        }
    }
}
