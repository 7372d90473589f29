/*
 * Holds one value per feature flag of type T, read by FeatureFlags.UpdateValues with reflection,
 * matching fields by name. A field's name must be exactly the name of a FeatureFlags field: a name
 * that does not match leaves that flag false, and debug overrides for it are then ignored. In the
 * copy used for rollout, T must be int, because UpdateValues unboxes each value as int.
 */
using System;

namespace fenlevio.application
{
	/// <summary>
	/// One value per feature flag, named as the flags in FeatureFlags; the balancing config fills
	/// it (bool: switched on, int: rollout percentage).
	/// </summary>
	[Serializable]
	public class FeatureFlagsConfig<T>
	{
		/// <summary>
		/// Renaming any field here cuts its link to the flag of the same name in FeatureFlags,
		/// which then turns off and ignores its debug override.
		/// </summary>
		public T adWheelAutoOpen;
		public T adWheelFreeSpinTutorial;
		public T adWheelInstantMission;
		public T adWheelJackpotTooltip;
		public T alsanorNetworkCrossLinking;
		public T alwaysLevelIntroScroll;
		public T autoBuyIfEnoughCoinsBought;
		public T autoMakeColorsUseful;
		public T autoOpenTimedEvent;
		public T batchTrackingCalls;
		public T calculateLevel40MonumentChurn;
		public T capFpsOnSlowDevices;
		public T cdnStatisticsTracking;
		public T cdnUseCacheBreaker;
		public T cdnUseFallback;
		public T cdnUseLongTimeout;
		public T cdnUseWebRequest;
		public T centralPlayButton;
		public T characterCustomization;
		public T characterCustomizationSharing;
		public T cityFreezeFrame;
		public T coffeeRush;
		public T coinWheel;
		public T collections;
		public T companionFlatChargeRate;
		public T dailyBonusVideoAds;
		public T dailyChallenge;
		public T dailyDeal;
		public T dailyDealDialog;
		public T dailyDealSegmentation;
		public T dailyReward;
		public T deleteUnusedDownloads;
		public T dismissModalsIfBackgroundTapped;
		public T doubleAdwheelSpin;
		public T extraShotsRulesImprovement;
		public T extraShotsTutorial;
		public T googlePlayAchievementsButton;
		public T googlePlayOnFirstScreen;
		public T helpshift;
		public T helpshiftInbox;
		public T hideInsufficientCoinPackages;
		public T highLoadPriority;
		public T highlightBoostButtons;
		public T improvedAdWheelButton;
		public T improvedIngameWheel;
		public T introAnimation;
		public T killGDPRPopup;
		public T killQualityOptions;
		public T killUnityLiveTune;
		public T levelRangeOverrides;
		public T levelResultAdWheel;
		public T lightTutorials;
		public T localNotifications;
		public T mapUI;
		public T mirrorCannon;
		public T mirroredLevels;
		public T monumentChurnPrevention;
		public T nativeCrosslinks;
		public T piggyBank;
		public T pixies;
		public T preventDoubleColors;
		public T preventLevel40MonumentChurn;
		public T preventShortLoadingScreenHints;
		public T purchaseExtendedLives;
		public T quests;
		public T secretExtraShotsPackage;
		public T segmentedLevels;
		public T separateSufficientAndInsufficientCoinPackages;
		public T singlePreGameBoostShop;
		public T softUpdate;
		public T timedEvents;
		public T trackLoadingScreenInfo;
		public T trackPerformance;
		public T unloadUnusedAssetsOnCloseDialog;
		public T upsellExtraShots;
		public T videoAds;
		/// <summary>
		/// When you add a field here, add a bool with the same name to FeatureFlags; UpdateValues
		/// walks only the FeatureFlags fields, so a field found only here is never read.
		/// </summary>
		public T warmUpVideoAdsMediators;
	}
}
