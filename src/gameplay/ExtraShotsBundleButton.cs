/*
 * Shows one purchasable bundle of extra shots as a button. Configure stores the bundle and fills
 * the amount and price labels with localized number formatting. It also wires the button so that a
 * click dispatches buyButtonPressed with the stored bundle. IsRepresentingExtraShotsBundle lets
 * callers find the button that shows a given bundle.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class ExtraShotsBundleButton : MonoBehaviour
    {
        public Signal<UpsellExtraShotsConfig.ExtraShotsBundle> buyButtonPressed = new Signal<UpsellExtraShotsConfig.ExtraShotsBundle>();

        public TextMeshProUGUI amountLabel;
        public TextMeshProUGUI priceLabel;
        public Button buyButton;

        private UpsellExtraShotsConfig.ExtraShotsBundle _extraShotsBundle;
        public void Configure(UpsellExtraShotsConfig.ExtraShotsBundle bundle)
        {
            _extraShotsBundle = bundle;
            
            var amount = L.FormatNumber(bundle.amountOfExtraShotsPackages);
            amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, amount);
            
            var price = L.FormatNumber(bundle.price);
            priceLabel.text = price;
            
            buyButton.AddClickListener(HandleBuyButtonPressed);
        }

        public void HandleBuyButtonPressed()
        {
            buyButtonPressed.Dispatch(_extraShotsBundle);
        }
        
        /// <summary>
        /// Matches by package amount and price rather than by reference, so a different bundle
        /// object with the same two values counts as a match.
        /// </summary>
        public bool IsRepresentingExtraShotsBundle(UpsellExtraShotsConfig.ExtraShotsBundle bundle)
        {
            return _extraShotsBundle.amountOfExtraShotsPackages == bundle.amountOfExtraShotsPackages &&
                   _extraShotsBundle.price == bundle.price;
        }
    }
}
