/*
 * Switches the shop between tabs so that exactly the selected entry's panel and "on" graphic are
 * active and every other tab shows its "off" button. Each tab also sets whether the buy-coins
 * button can be used, and pressing that button jumps to the tab at index coinShopTab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;

namespace fenlevio.application
{
    public class TabsPanel : MonoBehaviour
    {
        [Serializable]
        public class TabsPanelEntry
        {
            public ShopTab panel;
            public RectTransform tabOn;
            public Button tabOff;
            public bool isBuyCoinButtonRequired;
        }
        
        public BuyCoinsButton buyCoinsButton;

        /// <summary>
        /// Index into tabs; a value outside the list throws when the coins tab is opened.
        /// </summary>
        public int coinShopTab;
        public List<TabsPanelEntry> tabs = new List<TabsPanelEntry>();

        void Awake()
        {
            for (int i = 0; i < tabs.Count; i++)
            {
                // Copied into a variable inside the loop so each click handler captures its own
                // entry rather than a shared loop variable.
                var tab = tabs[i];
                tab.tabOff.AddClickListener(() =>
                {
                    ShowTab(tab);
                });
            }

            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);
        }

        public void ShowCoinsTab()
        {
            ShowTab(tabs[coinShopTab]);
        }
        
        void ShowTab(TabsPanelEntry tab)
        {
            foreach (var t in tabs)
            {
                SetTabVisible(t, t == tab);
            }

            SetBuyCoinsButtonActive(tab.isBuyCoinButtonRequired);
        }

        void SetTabVisible(TabsPanelEntry tab, bool isVisible)
        {
            tab.panel.gameObject.SetActive(isVisible);
            tab.tabOn.gameObject.SetActive(isVisible);
            tab.tabOff.gameObject.SetActive(!isVisible);
        }

        /// <summary>
        /// Only interactable is changed; the button stays visible on every tab.
        /// </summary>
        void SetBuyCoinsButtonActive(bool interactable)
        {
            buyCoinsButton.buyButton.interactable = interactable;
        }

        private void HandleBuyCoinsButtonPressed()
        {
            ShowCoinsTab();
        }
    }
}
