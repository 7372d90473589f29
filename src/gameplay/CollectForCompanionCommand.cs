/*
 * Adds charge to the companion gauge for each collected bubble or shard, turns every full gauge
 * into one pending power-up and sends the new fill level to the UI. It uses the fill speed and
 * threshold that SetupCompanionCommand writes to the shared CompanionModel. Pending spawns are
 * left in unspawnedPowerUpsCount for TrySpawningCompanionPowerUpsCommand.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class CollectForCompanionCommand : BaseCommand
    {
        [Inject]
        protected CompanionModel _companionModel;

        [Inject]
        protected GameplayUISignals _gameplayUISignals;

        [Inject]
        protected fenlevio.application.ConfigService _configService;

        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute(ICompanionCollectible companionCollectible)
        {
            // Disabled companions, and companions blocked by fireworks, gain no charge.
            if (!_companionModel.isEnabled || _companionModel.isChargeUpDisabledByFireworks)
            {
                return;
            }

            BubbleData bubbleData = companionCollectible as BubbleData;
            ShardData shardData = companionCollectible as ShardData;

            // A collectible of neither type raises an error rather than being ignored.
            if (bubbleData == null && shardData == null)
            {
                throw new UnityException("Trying to collect an unknown companion collectible: " + companionCollectible);
            }

            var companionsConfig = _configService.GetConfig<config.CompanionsConfig>();
            var collectionValue = 0f;
            if (bubbleData != null)
            {
                collectionValue = companionsConfig.bubbleCollectionValue;
            }
            if (shardData != null)
            {
                collectionValue = companionsConfig.shardCollectionValue;
            }

            _companionModel.collected += collectionValue * _companionModel.fillUpSpeed;
            // Overflow carries over. With collected 0.9, value 0.5, fill speed 1 and
            // neededForSpawn 1, collected becomes 1.4; the loop then leaves 0.4 and one pending
            // power-up.
            while (_companionModel.collected >= _companionModel.neededForSpawn)
            {
                _companionModel.collected -= _companionModel.neededForSpawn;
                ++_companionModel.unspawnedPowerUpsCount;
            }

            float progress = (_companionModel.collected / _companionModel.neededForSpawn);
            // While a spawn is still pending, the gauge shows full rather than the carried-over
            // remainder.
            if (_companionModel.unspawnedPowerUpsCount > 0)
            {
                progress = 1.0f;
            }
            _gameplayUISignals.toUI.setCompanionGaugeProgress.Dispatch(progress);
        }
    }
}
