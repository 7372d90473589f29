/*
 * Reports the level's power-up uses to quests. It sends the same use count to the subquest for the
 * companion's power-up type and to the Any subquest.
 */
using fenlevio.foundation;
using fenlevio.application;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay {
    public class ApplyGameplayResultToActivatePowerUpQuestCommand : BaseCommand {
        [Inject]
        protected PowerUpsModel _powerUpsModel;
        [Inject]
        protected CompanionModel _companionModel;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected QuestSignals _questSignals;

        public void Execute() {
            if (_featureFlags.quests) {
                int numberOfUsedPowerUps = _powerUpsModel.numberOfUsedPowerUps;
                PowerUpType powerUpType = _companionModel.powerUpType;
                switch (powerUpType) {
                    // None and SuppressSpawn send nothing, so their uses never count toward Any
                    // either.
                    case PowerUpType.None:
                    case PowerUpType.SuppressSpawn:
                        break;
                    default:
                        ActivatePowerUpSubQuestType activatePowerUpSubQuestType = QuestConfigHelper.GetActivatePowerUpSubQuestType(powerUpType);
                        // For example, 3 uses of a power-up send 3 to its own subquest and 3 to
                        // Any, so every use counts in both.
                        _questSignals.activatePowerUpSignal.Dispatch(activatePowerUpSubQuestType, numberOfUsedPowerUps);
                        _questSignals.activatePowerUpSignal.Dispatch(ActivatePowerUpSubQuestType.Any, numberOfUsedPowerUps);
                        break;
                }
            }
        }
    }
}
