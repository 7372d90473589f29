/*
 * Builds the boost shop list by cloning a hidden template row once per boost entry and forwarding
 * each row's buy click as a boost-type signal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class BoostsShopTab : ShopTab
    {
        public VerticalLayoutGroup contentPanel;
        public BoostShopListElement elementPrefab;
        public ButtonSignal<BoostType> onBuyBoostSignal = new ButtonSignal<BoostType>();

        public void Awake()
        {
            // The template stays hidden, so each clone starts inactive and is switched on after it
            // is parented.
            elementPrefab.gameObject.SetActive(false);
        }

        public void SetUpBoostProducts(List<BoostProductInfo> boosts, IBoostDescriptionConfig boostDescription)
        {
            for (var i = 0; i < boosts.Count; i++)
            {
                var boostInfo = boosts[i];
                var element = Instantiate(elementPrefab);
                element.transform.SetParent(contentPanel.transform, false);
                element.gameObject.SetActive(true);


                element.Configure(boostInfo, boostDescription.GetDescriptionForType(boostInfo.boostType).icon);
                // boostInfo is declared inside the loop, so each listener captures its own entry
                // rather than the last one.
                element.buyButton.onClick.AddListener(() => { onBuyBoostSignal.Dispatch(boostInfo.boostType); });
            }
        }
    }
}
