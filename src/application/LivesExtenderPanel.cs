/*
 * Shop panel for buying extended lives. Configure must supply the services before
 * UpdateEnabledState runs. UpdateEnabledState shows the panel only when the product exists, the
 * feature flag is on and extended lives have not been bought yet, and it then fills the
 * description and price labels. SetConnectionState swaps the description and buy button for a
 * no-internet label, and Start binds the buy signal to the button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class LivesExtenderPanel : MonoBehaviour
	{
		public ButtonSignal buySignal = new ButtonSignal();

		public TextMeshProUGUI extendedLivesButtonLabel;
		public TextMeshProUGUI extendedLivesButtonPriceLabel;
		public GameObject buyExtendedLivesNoInternetLabel;
		public Button buyButton;
		public Transform heartImageTransform;
		
		private IPaymentService _paymentService;
		private LivesConfig _livesConfig;
		private ILivesModelReadonly _livesInventory;
		private FeatureFlags _featureFlags;

		private void Start()
		{
			buySignal.BindToButton(buyButton);
		}

		public void Configure(
			IPaymentService paymentService,
			LivesConfig livesConfig,
			ILivesModelReadonly livesInventory,
			FeatureFlags featureFlags)
		{
			_paymentService = paymentService;
			_livesConfig = livesConfig;
			_livesInventory = livesInventory;
			_featureFlags = featureFlags;
		}

		public void UpdateEnabledState()
		{
			var productData = _paymentService.GetExtendedLivesProduct();
			// If any condition fails, the whole panel is hidden, so SetConnectionState has no
			// visible effect until UpdateEnabledState shows it again.
			if (productData != null && _featureFlags.purchaseExtendedLives && !_livesInventory.GetHasBoughtExtendedLives())
			{

				gameObject.SetActive(true);
				var extendedMax = _livesConfig.extendedLivesMax;
				extendedLivesButtonLabel.text = L.Format(LocaKeys.SHOP_lives_extender_description, extendedMax);
				// Shows the store's price text as provided, without reformatting it.
				extendedLivesButtonPriceLabel.text = productData.priceText;
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		public void SetConnectionState(bool isConnected)
		{
			buyExtendedLivesNoInternetLabel.SetActive(!isConnected);
			extendedLivesButtonLabel.gameObject.SetActive(isConnected);
			buyButton.gameObject.SetActive(isConnected);
		}
	}
}
