/*
 * Commands that decide when video ads are offered and keep them ready. The power-up check combines
 * feature flags, config, level progress, the companion's power-up, today's ad power-up count, the
 * level's tutorial content and network reachability. The refresh commands run
 * RefreshVideoAdsCommand only when that check passes or when the player has no lives left, and the
 * init command starts the ad service with the configured device blacklist and the user settings
 * service.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using fenlevio.city;

namespace fenlevio.gameplay {
    public class CheckIfCanShowVideoAdsForPowerUpCommand : BaseCommand {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected CompanionModel _companionModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected IReachabilityService _reachabilityService;

        public CheckIfCanShowVideoAdsForPowerUpCommand() { }

        /// <summary>
        /// Every condition must hold. For progress, any city past the first qualifies; in city 1
        /// with requiredLevelsBeaten 5, a max level of 4 fails and 5 passes.
        /// </summary>
        public bool Execute(ILevelConfigByteDeserializer levelConfig) {
            VideoAdsPowerUpSpawningConfig powerUpConfig = _configService.GetConfig<VideoAdsConfig>().powerUpSpawning;

            bool videoAdsEnabled = _featureFlags.videoAds && powerUpConfig.isEnabled;
            
            TierPath maxTierPath = _userDataModel.GetProgress().GetMaxTierPath();
            bool areRequirementsMet = maxTierPath.City > 1 || maxTierPath.Level >= powerUpConfig.requiredLevelsBeaten;
            
            // The companion must hold a real power-up; None and SuppressSpawn both fail the check.
            bool hasCompanionPowerup = _companionModel.powerUpType != PowerUpType.None && 
                                                     _companionModel.powerUpType != PowerUpType.SuppressSpawn;
            
            int currentPowerUpCount = _userDataModel.GetInventory().GetVideoAdsInventory().GetPowerUpsFromVideoAdsToday();
            int configPowerUpCap = _configService.GetConfig<VideoAdsConfig>().powerUpSpawning.cap;
            // Strictly below the daily cap: with cap 3, a count of 2 still allows an ad and 3
            // blocks it.
            bool isWithinPowerUpCap = currentPowerUpCount < configPowerUpCap;

            // Any tutorial element in the level blocks the ad.
            bool levelHasTutorial = levelConfig.CountElementsOfType<TutorialLogicConfig>() != 0;

            return videoAdsEnabled && areRequirementsMet && hasCompanionPowerup && isWithinPowerUpCap && !levelHasTutorial && _reachabilityService.IsOnline;
        }
    }
}

namespace fenlevio.application {
    public class InitVideoAdsCommand : BaseCommand {
        [Inject] protected IVideoAdsService     _videoAdsService;
        [Inject] protected ConfigService        _configService;
        [Inject] protected IUserSettingsService _userSettingsService;

        public InitVideoAdsCommand() { }

        public void Execute() {
            List<string> deviceBlacklist = _configService.GetConfig<VideoAdsConfig>().deviceBlacklist;
            _videoAdsService.Init(deviceBlacklist, _userSettingsService);
        }
    }
    
    public class RefreshVideoAdsAndStatisticsForPowerUpCommand : BaseCommand {        
        [Inject] protected GameStatisticsModel _gameStatisticsModel;
        
        public RefreshVideoAdsAndStatisticsForPowerUpCommand() { }
        
        public void Execute(ILevelConfigByteDeserializer config) {
            var canShowVideoAdsForPowerUp = _commandFactory.Get<CheckIfCanShowVideoAdsForPowerUpCommand>().Execute(config);
            if (canShowVideoAdsForPowerUp) {
                // The visibility statistic is set only when the ad can be shown, before the
                // refresh runs.
                _gameStatisticsModel.statistics.videoAds.wasWatchVideoToPowerUpVisible = true;
                _commandFactory.Get<RefreshVideoAdsCommand>().Execute();
            }
        }
    }
    
    public class RefreshVideoAdsIfOutOfLivesCommand : BaseCommand {        
        [Inject] protected UserDataModel            _userDataModel;

        public RefreshVideoAdsIfOutOfLivesCommand() { }
        
        public void Execute() {
            int lives = _userDataModel.GetInventory().GetLivesModel().GetLives();
            
            // Refreshes only at exactly zero lives.
            if (lives == 0) {
                _commandFactory.Get<RefreshVideoAdsCommand>().Execute();
            }   
        }
    }
}
