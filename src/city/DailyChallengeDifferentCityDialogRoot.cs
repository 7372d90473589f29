/*
 * Modal telling the player that the daily challenge belongs to another city. Configure looks up
 * that city's config by the challenge's city index to show its localized name, and both OK and
 * close simply dismiss.
 */
using TMPro;
using UnityEngine.UI;

namespace fenlevio.city
{
	public class DailyChallengeDifferentCityDialogRoot : foundation.AnimatedModalSceneRoot
	{
		[Inject] protected application.ContentService _contentService;

		public TextMeshProUGUI cityNameLabel;
		public Button okButton;
		public Button closeButton;

		public void Configure(application.IDailyChallengeInventoryReadonly dailyChallengeInventory)
		{
			var worldCities = _contentService.GetWorldCities();
			var city = worldCities.GetCityContentForIndex(dailyChallengeInventory.GetCity()).GetWorldCityConfig();
			cityNameLabel.text = L.Format(city.cityLocaKey);

			closeButton.AddClickListener(HandleOkOrCloseButtonClicked);
			okButton.AddClickListener(HandleOkOrCloseButtonClicked);
		}

		private void HandleOkOrCloseButtonClicked() {
			Dismiss();
		}
	}
}
