/*
 * Holds one live bool per feature, which UpdateValues fills by reflection. For each public bool
 * field it reads the field with the same name in FeatureFlagsConfig (on/off) and
 * FeatureFlagsRolloutConfig (percentage), runs the player's tracking id through IsInRollout, and
 * then lets a DebugOptions override decide. Until UpdateValues runs with a set-up ConfigService,
 * each flag keeps its serialized or default value.
 */
using System;
using System.Reflection;
using fenlevio.application;

namespace fenlevio
{
	/// <summary>
	/// The live on/off state of every feature. UpdateValues rebuilds it from the balancing config:
	/// a flag is on when FeatureFlagsConfig switches it on and the player falls inside its rollout
	/// (FeatureFlagsRolloutConfig: the percentage of players who get it; 0 means no rollout
	/// limit). The debug overrides (also written by the OverrideFeatureFlag server command) win.
	/// </summary>
	[Serializable]
	public class FeatureFlags : IInjectable
	{
		public bool adWheelAutoOpen;
		public bool adWheelFreeSpinTutorial;
		public bool adWheelInstantMission;
		public bool adWheelJackpotTooltip;
		public bool alsanorNetworkCrossLinking;
		public bool alwaysLevelIntroScroll;
		public bool autoBuyIfEnoughCoinsBought;
		public bool autoMakeColorsUseful;
		public bool autoOpenTimedEvent;
		public bool batchTrackingCalls;
		public bool calculateLevel40MonumentChurn;
		public bool capFpsOnSlowDevices;
		public bool cdnStatisticsTracking;
		public bool cdnUseCacheBreaker;
		public bool cdnUseFallback;
		public bool cdnUseLongTimeout;
		public bool cdnUseWebRequest;
		public bool centralPlayButton;
		public bool characterCustomization;
		public bool characterCustomizationSharing;
		public bool cityFreezeFrame;
		public bool coffeeRush;
		public bool coinWheel;
		public bool collections;
		public bool companionFlatChargeRate;
		public bool dailyBonusVideoAds;
		public bool dailyChallenge;
		public bool dailyDeal;
		public bool dailyDealDialog;
		public bool dailyDealSegmentation;
		public bool dailyReward;
		public bool deleteUnusedDownloads;
		public bool dismissModalsIfBackgroundTapped;
		public bool doubleAdwheelSpin;
		public bool extraShotsRulesImprovement;
		public bool extraShotsTutorial;
		public bool googlePlayAchievementsButton;
		public bool googlePlayOnFirstScreen;
		public bool helpshift;
		public bool helpshiftInbox;
		public bool hideInsufficientCoinPackages;
		public bool highLoadPriority;
		public bool highlightBoostButtons;
		public bool improvedAdWheelButton;
		public bool improvedIngameWheel;
		public bool introAnimation;
		public bool killGDPRPopup;
		public bool killQualityOptions;
		public bool killUnityLiveTune;
		public bool levelRangeOverrides;
		public bool levelResultAdWheel;
		public bool lightTutorials;
		public bool localNotifications;
		public bool mapUI;
		public bool mirrorCannon;
		public bool mirroredLevels;
		public bool monumentChurnPrevention;
		public bool nativeCrosslinks;
		public bool piggyBank;
		public bool pixies;
		public bool preventDoubleColors;
		public bool preventLevel40MonumentChurn;
		public bool preventShortLoadingScreenHints;
		public bool purchaseExtendedLives;
		public bool quests;
		public bool secretExtraShotsPackage;
		public bool segmentedLevels;
		public bool separateSufficientAndInsufficientCoinPackages;
		public bool singlePreGameBoostShop;
		public bool softUpdate;
		public bool timedEvents;
		public bool trackLoadingScreenInfo;
		public bool trackPerformance;
		public bool unloadUnusedAssetsOnCloseDialog;
		public bool upsellExtraShots;
		public bool videoAds;
		public bool warmUpVideoAdsMediators;

		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected ITrackingService _trackingService;

		public void UpdateValues()
		{
			// Without a ready config the method returns at once, and the flags keep whatever
			// values they had before.
			if (_configService == null || !_configService.IsSetup())
			{
				return;
			}
			FeatureFlagsConfig enabledConfig = _configService.GetConfig<FeatureFlagsConfig>();
			FeatureFlagsRolloutConfig rolloutConfig = _configService.GetConfig<FeatureFlagsRolloutConfig>();
			// Without a tracking service every player hashes the same empty id, so each flag puts
			// all of them in one shared bucket.
			string playerId = _trackingService != null ? _trackingService.GetTrackingId() : string.Empty;

			foreach (FieldInfo field in typeof(FeatureFlags).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.FieldType != typeof(bool))
				{
					continue;
				}
				FieldInfo enabledField = typeof(FeatureFlagsConfig).GetField(field.Name);
				FieldInfo rolloutField = typeof(FeatureFlagsRolloutConfig).GetField(field.Name);
				// A flag with no same-named field in FeatureFlagsConfig is always false.
				bool value = enabledField != null && (bool)enabledField.GetValue(enabledConfig);
				if (value && rolloutField != null)
				{
					// The rollout field is unboxed as int, so it must be declared int, or the cast
					// throws.
					value = IsInRollout(playerId, field.Name, (int)rolloutField.GetValue(rolloutConfig));
				}
				// Debug overrides apply only to flags that the config knows; a flag missing from
				// FeatureFlagsConfig stays false even when forced on.
				if (enabledField != null)
				{
					switch (DebugOptions.GetFeatureFlagOverride(field.Name))
					{
						case DebugOptionOverrideValue.ForceEnabled:
							value = true;
							break;
						case DebugOptionOverrideValue.ForceDisabled:
							value = false;
							break;
					}
				}
				// Writing through reflection lets new flags need only a matching field name, with
				// no code change here.
				field.SetValue(this, value);
			}
		}

		/// <summary>
		/// Puts the player in one of 100 buckets per flag (from the MD5 of id and flag name), so
		/// each flag rolls out to its own share of players and a player keeps their bucket.
		/// </summary>
		private static bool IsInRollout(string playerId, string flagName, int rolloutPercentage)
		{
			// Both 0 and 100 or more mean everyone gets the flag, so a flag with no percentage set
			// is fully on.
			if (rolloutPercentage <= 0 || rolloutPercentage >= 100)
			{
				return true;
			}
			// Example: if the hash starts with "00c8", then 0x00c8 = 200 and 200 % 100 = 0, which
			// lands the player in bucket 0, inside any rollout of 1% or more. The buckets depend
			// only on id and flag name, so the result is the same on every call.
			string hash = CryptoUtils.GetMD5String(playerId + flagName);
			int bucket = Convert.ToInt32(hash.Substring(0, 4), 16) % 100;
			return bucket < rolloutPercentage;
		}
	}
}
