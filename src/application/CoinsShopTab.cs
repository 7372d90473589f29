/*
 * A shop tab that builds one list element per coin product from a hidden prefab, and maps each
 * product name to its element. Clicks are forwarded through onBuyCoinsSignal with the product
 * name. It also gives screen positions and a coin count-up, which the shop roots use for purchase
 * animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class CoinsShopTab : ShopTab
    {
        public Camera uiCamera;
        public BuyCoinsButton buyCoinsButton;

        public TextMeshProUGUI disabledLabel;
        public HorizontalOrVerticalLayoutGroup contentPanel;

        public CoinShopListElement elementPrefab;

        public ButtonSignal<string> onBuyCoinsSignal = new ButtonSignal<string>();

        /// <summary>
        /// Keyed by product name with ordinal comparison. Add throws on a repeated name, so the
        /// same product must not be set up twice in one tab.
        /// </summary>
        readonly Dictionary<string, CoinShopListElement> productIdToListElement =
            new Dictionary<string, CoinShopListElement>(StringComparer.Ordinal);

        public void Awake()
        {
            // The prefab serves only as a template. It is hidden here, and each clone is activated
            // after being parented.
            elementPrefab.gameObject.SetActive(false);
        }

        public void ShowDisabledLabel(bool active)
        {
            disabledLabel.gameObject.SetActive(active);
            contentPanel.gameObject.SetActive(!active);
        }

        public void SetUpCoinProducts(List<CoinProductDisplayInfo> products, ICoinsShopDescriptionsConfig coinShopDescription)
        {
            foreach (var wrapper in products)
            {
                var entry = wrapper.configEntry;
                var descriptionVo = coinShopDescription.GetDescriptionForProductName(entry.productName);
                // Products without a description get no element and no dictionary entry. Looking
                // up that id in GetPositionOfCoinShopEntry would then throw.
                if (descriptionVo != null)
                {
                    var listElement = Instantiate(elementPrefab);
                    listElement.transform.SetParent(contentPanel.transform, false);
                    listElement.gameObject.SetActive(true);

                    listElement.ConfigureWithProductConfigEntry(wrapper, descriptionVo);
                    // The listener captures this iteration's entry, so each button dispatches its
                    // own product name.
                    listElement.buyButton.onClick.AddListener(delegate { onBuyCoinsSignal.Dispatch(entry.productName); });

                    productIdToListElement.Add(entry.productName, listElement);
                }
                else
                {
                    SBDebug.LogError("No coin package description for id.", entry.productName);
                }
            }
        }

        public void DisplayNoConnectionMessage()
        {
            ShowDisabledLabel(true);
            disabledLabel.text = L.Format(LocaKeys.SHOP_coin_shop_no_connection);
        }

        public Coroutine AnimateCoins(int coinsAmount, Sequence sequence)
        {
            return StartCoroutine(AnimateCoinsRoutine(coinsAmount, sequence));
        }

        IEnumerator AnimateCoinsRoutine(int coinsAmount, Sequence sequence)
        {
            // Duration(true) includes loops, so the label counts up over the full length of the
            // flying-icon sequence.
            buyCoinsButton.coinsLabel.CountUpCoins(coinsAmount, sequence.Duration(true));

            yield return sequence.WaitForCompletion();
        }

        public Vector2 GetPositionOfCoinShopEntry(string productId)
        {
            // Converts the element icon's world position to screen space via uiCamera, which is
            // the space the flying-icon overlay takes.
            var iconPosition = productIdToListElement[productId].icon.transform.position;
            return uiCamera.WorldToScreenPoint(iconPosition);
        }

        public Vector2 GetCoinButtonScreenPosition()
        {
            return uiCamera.WorldToScreenPoint(buyCoinsButton.transform.position);
        }
    }
}
