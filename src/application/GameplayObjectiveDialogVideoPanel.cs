/*
 * Sets up the objective dialog's video-ad panel, which offers one companion power-up for watching
 * an ad. Configure stores the services in inherited fields, shows the power-up's icon with an
 * amount label of 1, marks the panel as configured and refreshes it. CanWatchMoreVideosToday
 * supplies the daily limit check for the base panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.gameplay.config;

namespace fenlevio.application
{
	public class GameplayObjectiveDialogVideoPanel : BaseVideoPanelBehaviour
	{
		public PowerUpDescriptionConfig powerUpDescriptionConfig;
		public Image powerUpIcon;
		public TextMeshProUGUI powerUpAmountLabel;

		private VideoAdsConfig _videoAdsConfig;

		public void Configure(IVideoAdsService videoAdsService, VideoAdsConfig videoAdsConfig,
			IReachabilityService reachabilityService,
			PowerUpType powerUpType,
			IVideoAdsInventoryReadonly videoAdsInventory
		)
		{
			_videoAdsService = videoAdsService;
			_videoAdsConfig = videoAdsConfig;
			_reachabilityService = reachabilityService;
			_videoAdsInventory = videoAdsInventory;

			powerUpIcon.sprite = powerUpDescriptionConfig.GetDescriptionForType(powerUpType).icon;
			powerUpAmountLabel.text = L.Format(LocaKeys.GENERAL_x_label, 1);

			_isConfigured = true;

			UpdateUI();
		}

		protected override bool CanWatchMoreVideosToday()
		{
			// Another video is allowed only while today's video power-ups stay below the cap. For
			// example, a cap of 3 with 3 already earned returns false.
			var cap = _videoAdsConfig.powerUpSpawning.cap;
			var powerUpsFromVideo = _videoAdsInventory.GetPowerUpsFromVideoAdsToday();

			return powerUpsFromVideo < cap;
		}
	}
}
