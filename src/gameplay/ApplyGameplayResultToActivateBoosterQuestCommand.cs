/*
 * Reports the level's boost use to quests. It sends one activate-boost signal per boost type with
 * that type's use count, then one for Any with the sum.
 */
namespace fenlevio.gameplay {
    using fenlevio.foundation;
    using fenlevio.application;

    using UnityEngine;

    public class ApplyGameplayResultToActivateBoosterQuestCommand : BaseCommand {
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected QuestSignals _questSignals;
        [Inject]
        protected GameStatisticsModel _gameStatisticsModel;

        public void Execute()
        {
            if(_featureFlags.quests)
            {
                int removeHingeBoostsUsed = _gameStatisticsModel.statistics.boostStatistics.removeHingeBoostsUsed;
                // Each type is dispatched even when its count is 0.
                _questSignals.activateBoostSignal.Dispatch(BoostSubQuestType.RemoveHinge, removeHingeBoostsUsed);
                int fireballBoostsUsed = _gameStatisticsModel.statistics.boostStatistics.fireballBoostsUsed;
                _questSignals.activateBoostSignal.Dispatch(BoostSubQuestType.Fireball, fireballBoostsUsed);
                int bombRushBoostsUsed = _gameStatisticsModel.statistics.boostStatistics.bombRushBoostsUsed;
                _questSignals.activateBoostSignal.Dispatch(BoostSubQuestType.BombRush, bombRushBoostsUsed);

                // For example, 2 hinge removals, 0 fireballs and 1 bomb rush send 2, 0 and 1, then
                // 3 for Any.
                int anyUsed = removeHingeBoostsUsed + fireballBoostsUsed + bombRushBoostsUsed;
                _questSignals.activateBoostSignal.Dispatch(BoostSubQuestType.Any, anyUsed);
            }
        }
    }
}
