/*
 * Sets up the player's cannon for a level. It derives the shot budget from the level's shot count
 * plus a proportional adjustment, resets the fired counter, and stacks the first cannon spawning
 * rule, built against the current group-to-color map.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildCannonCommand : BaseCommand
    {
        [Inject] protected CannonModel _cannonModel;
        [Inject] protected BubbleColorModel _bubbleColorModel;
        [Inject] protected PixiesModel _pixiesModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ConfigService _configService;

        public void Execute(LevelConfigProperties levelConfigProperties, float shotCountAdjustment)
        {
            var shotsFromLevel = levelConfigProperties.numberOfShots;
            // The adjustment is a fraction of the level's shots, rounded up. For example, 20 shots
            // with 0.12 gives 20 + Ceil(2.4) = 23, and with -0.12 gives 20 + Ceil(-2.4) = 18.
            var estimatedNumberOfShots = shotsFromLevel + Mathf.CeilToInt((levelConfigProperties.numberOfShots * shotCountAdjustment));
            _cannonModel.numberOfShotsFromLevelConfig = estimatedNumberOfShots;
            _cannonModel.shotsLeft = estimatedNumberOfShots;
            _cannonModel.shotsFired = 0;
            
            // The check comes after the shot values are written, so a missing rule throws
            // UnityException with the shot counts already reset. Only index 0 of the rules array
            // is used here.
            if (levelConfigProperties.cannonSpawningRules == null || levelConfigProperties.cannonSpawningRules.Length == 0)
            {
                throw new UnityException("Missing cannon spawning rules in levelConfig");
            }
            _cannonModel.StackCannonRule(new CannonRule(levelConfigProperties.cannonSpawningRules[0], _bubbleColorModel.groupToColorMap));
        }
    }
}
