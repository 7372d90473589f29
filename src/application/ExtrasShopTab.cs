/*
 * Shop tab for the extended-lives product, gated by the purchaseExtendedLives feature flag. While
 * the flag is off, both the no-connection and setup paths show "coming soon" instead.
 * SetUpProducts fills the single row from the data object, and the heart animation and
 * screen-position helpers supply points for flying-icon effects through this tab's UI camera.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;

namespace fenlevio.application
{
    public class ExtrasShopTab : ShopTab
    {
        public Camera uiCamera;
        public ScrollRect scrollRect;
        public TextMeshProUGUI disabledLabel;
        public ExtrasShopListElement extendedLivesElement;
        public LivesInfoElement livesCountAndTimer;
        public Sprite heartSprite;

        /// <summary>
        /// The signal fires when the extended-lives row's buy button is pressed; it is bound once
        /// in Awake.
        /// </summary>
        public ButtonSignal onBuyExtendedLivesSignal = new ButtonSignal();

        /// <summary>
        /// Carries the product and the max-lives values from before and after the unlock for the
        /// description text.
        /// </summary>
        public class ExtendedLivesShopListElementData
        {
            public Product product;
            public bool alreadyBought;
            public int normalMaxLives;
            public int extendedMaxLives;
        }

        void Awake()
        {
            onBuyExtendedLivesSignal.BindToButton(extendedLivesElement.buyButton);
        }

        /// <summary>
        /// Passing true hides the scrolling list and shows the message label; false does the
        /// reverse.
        /// </summary>
        public void ShowDisabledLabel(bool isEnabled)
        {
            scrollRect.gameObject.SetActive(!isEnabled);
            disabledLabel.gameObject.SetActive(isEnabled);
        }

        public void DisplayNoConnectionMessage()
        {
            if (!FeatureFlagsContainer.Instance.purchaseExtendedLives)
            {
                DisplayComingSoonMessage();
                return;
            }
            
            ShowDisabledLabel(true);
            disabledLabel.text = L.Format(LocaKeys.SHOP_coin_shop_no_connection);
        }

        public void DisplayComingSoonMessage()
        {
            ShowDisabledLabel(true);
            disabledLabel.text = L.Format(LocaKeys.SHOP_coming_soon);
        }
        
        public void SetUpProducts(ExtendedLivesShopListElementData data)
        {
            if (!FeatureFlagsContainer.Instance.purchaseExtendedLives)
            {
                DisplayComingSoonMessage();
                return;
            }
            
            // A null product, for example when the store returned nothing for this id, falls back
            // to "coming soon".
            if (data.product != null)
            {
                ShowDisabledLabel(false);
                extendedLivesElement.ConfigureWithProduct(data.product);
                extendedLivesElement.productNameLabel.text = L.Format(LocaKeys.SHOP_extended_lives_product);
                extendedLivesElement.descriptionLabel.text = L.Format(LocaKeys.SHOP_extended_lives_in_shop, data.normalMaxLives, data.extendedMaxLives);
                // An owned product keeps its labels but swaps the buy button for the bought badge.
                if (data.alreadyBought)
                {
                    extendedLivesElement.MarkAsAlreadyBought();
                }
            }
            else
            {
                DisplayComingSoonMessage();
            }
        }
        
        public Coroutine AnimateHearts(int heartsAmount, Sequence sequence)
        {
            return StartCoroutine(AnimateHeartsRoutine(heartsAmount, sequence));
        }
        
        /// <summary>
        /// The lives label counts up over the sequence's duration starting at once, and the routine
        /// ends when the given sequence completes.
        /// </summary>
        private IEnumerator AnimateHeartsRoutine(int heartsAmount, Sequence sequence)
        {
            livesCountAndTimer.AnimateLivesOverTime(heartsAmount, sequence.Duration(), 0f);
            yield return sequence.WaitForCompletion();
        }
        
        /// <summary>
        /// Returns screen-space pixels so flying icons can start from the row's icon.
        /// </summary>
        public Vector2 GetPositionOfExtendedLivesShopEntry()
        {
            var worldPosition = extendedLivesElement.icon.transform.position;
            return uiCamera.WorldToScreenPoint(worldPosition);
        }
        
        public Vector2 GetHeartLabelScreenPosition()
        {
            return uiCamera.WorldToScreenPoint(livesCountAndTimer.amountLabel.transform.position);
        }
    }
}
