/*
 * Holds a coins label and a buy button. On Awake it binds buyButtonPressedSignal so its listeners
 * fire when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class BuyCoinsButton : MonoBehaviour
    {
        public Button buyButton;
        public CoinsLabel coinsLabel;

        public ButtonSignal buyButtonPressedSignal = new ButtonSignal();

        private void Awake()
        {
            this.buyButtonPressedSignal.BindToButton(this.buyButton);
        }
    }
}
