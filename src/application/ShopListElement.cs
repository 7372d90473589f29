/*
 * Shop row showing a price; both overloads copy priceText, one from display info and one from an
 * in-app purchase product.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class ShopListElement : MonoBehaviour
    {
        public Text priceLabel;
        public Button buyButton;

        public void ConfigureWithProduct(BaseProductDisplayInfo product)
        {
            priceLabel.text = product.priceText;
        }

        public void ConfigureWithProduct(Alsanor.Services.InAppPurchase.Product product)
        {
            priceLabel.text = product.priceText;
        }
    }
}
