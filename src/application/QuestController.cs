/*
 * Turns gameplay and city events into quest progress. OnPostConstruct subscribes one handler to
 * each QuestSignals signal, and OnDeconstruct removes the same handlers, so the two lists must
 * stay paired. Each handler maps its event to a QuestType, an optional sub-quest name and an
 * amount, then calls HandleQuestSignal. When the quests feature flag is on, that method visits
 * each QuestDifficulty and checks the current quest for it. A quest whose type and sub-quest
 * match, and whose start time has passed, gets a transaction that raises its current amount.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class QuestController : BaseCommandController
    {
        [Inject] protected QuestSignals     _questSignals;
        [Inject] protected FeatureFlags     _featureFlags;
        [Inject] protected UserDataModel    _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;

        public QuestController() { }

        /// <summary>
        /// Each AddListener here has a matching RemoveListener in OnDeconstruct with the same
        /// method group; a signal added to one list must be added to the other.
        /// </summary>
        protected override void OnPostConstruct() 
        {
            _questSignals.matchDropXBubblesOfColorSignal.AddListener(HandleMatchDropXBubblesOfColor);
            _questSignals.makePointsSignal.AddListener(HandleMakePoints);
            _questSignals.beatTierOrHigherSignal.AddListener(HandleBeatTierOrHigher);
            
            _questSignals.doObjectiveSignal.AddListener(HandleDoObjetive);
            _questSignals.activatePowerUpSignal.AddListener(HandleActivatePowerUp);
            _questSignals.activateBoostSignal.AddListener(HandleActivateBooster);

            _questSignals.spinWheelSignal.AddListener(HandleSpinWheel);
            _questSignals.doCoinsSignal.AddListener(HandleDoCoins);
            
            _questSignals.collectBuilderSignal.AddListener(HandleCollectBuilder);
            _questSignals.upgradeFactorySignal.AddListener(HandleUpgradeFactory);
            _questSignals.buildMonumentSignal.AddListener(HandleBuildMonument);
            _questSignals.makeTradeDealSignal.AddListener(HandleMadeTradeDeal);
        }
        
        protected override void OnDeconstruct() 
        {
            _questSignals.matchDropXBubblesOfColorSignal.RemoveListener(HandleMatchDropXBubblesOfColor);
            _questSignals.makePointsSignal.RemoveListener(HandleMakePoints);
            _questSignals.beatTierOrHigherSignal.RemoveListener(HandleBeatTierOrHigher);
            
            _questSignals.doObjectiveSignal.RemoveListener(HandleDoObjetive);
            _questSignals.activatePowerUpSignal.RemoveListener(HandleActivatePowerUp);
            _questSignals.activateBoostSignal.RemoveListener(HandleActivateBooster);

            _questSignals.spinWheelSignal.RemoveListener(HandleSpinWheel);
            _questSignals.doCoinsSignal.RemoveListener(HandleDoCoins);
            
            _questSignals.collectBuilderSignal.RemoveListener(HandleCollectBuilder);
            _questSignals.upgradeFactorySignal.RemoveListener(HandleUpgradeFactory);
            _questSignals.buildMonumentSignal.RemoveListener(HandleBuildMonument);
            _questSignals.makeTradeDealSignal.RemoveListener(HandleMadeTradeDeal);
        }
        
        /// <summary>
        /// The enum value is passed by name, so matching later is a case-sensitive string
        /// comparison against quest.subQuestType.
        /// </summary>
        private void HandleMatchDropXBubblesOfColor(MatchDropBubbleColorSubQuestType subQuestType, int amount) 
            => HandleQuestSignal(QuestType.MatchDropXBubblesOfColor, subQuestType.ToString(), amount);

        /// <summary>
        /// With a null sub-quest, only quests whose own sub-quest is null or empty can match.
        /// </summary>
        private void HandleMakePoints(int amount) 
            => HandleQuestSignal(QuestType.MakeXPoints, null, amount);

        /// <summary>
        /// No amount is passed, so each beaten level adds the default of 1.
        /// </summary>
        private void HandleBeatTierOrHigher(BeatLevelTierSubQuestType subQuestType) 
            => HandleQuestSignal(QuestType.BeatXLevelsInTierOrHigher, subQuestType.ToString());

        private void HandleDoObjetive(ObjectiveSubQuestType subQuestType, int amount) 
            => HandleQuestSignal(QuestType.DoXAmountOfObjective, subQuestType.ToString(), amount);
        
        private void HandleActivatePowerUp(ActivatePowerUpSubQuestType subQuestType, int amount) 
            => HandleQuestSignal(QuestType.ActivateXPowerUp, subQuestType.ToString(), amount);

        private void HandleActivateBooster(BoostSubQuestType subQuestType, int amount) 
            => HandleQuestSignal(QuestType.UseXTimesBooster, subQuestType.ToString(), amount);

        private void HandleSpinWheel() 
            => HandleQuestSignal(QuestType.SpinAnyWheelXAmount);

        private void HandleDoCoins(CoinsActionSubQuestType subQuestType, int amount) 
            => HandleQuestSignal(QuestType.DoAnAmountOfXCoins, subQuestType.ToString(), amount);
        
        /// <summary>
        /// The four parameterless city handlers share DoXTimesCityRelated and are told apart only
        /// by the fixed sub-quest name each attaches.
        /// </summary>
        private void HandleCollectBuilder() 
            => HandleQuestSignal(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Beavers.ToString());
        
        private void HandleUpgradeFactory() 
            => HandleQuestSignal(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Factory.ToString());

        private void HandleBuildMonument() 
            => HandleQuestSignal(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Monument.ToString());

        private void HandleMadeTradeDeal() 
            => HandleQuestSignal(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Trader.ToString());
        
        private void HandleQuestSignal(QuestType questType, string subQuestType = null, int amount = 1)
        {
            // With the flag off, no event changes quest progress at all.
            if (!_featureFlags.quests)
                return;
            
            IUserProgressReadonly userProgressReadonly = _userDataModel.GetProgress();
            IQuestProgressReadonly questProgressReadonly = userProgressReadonly.GetQuestProgress();
            // The monotonic time is read once, so every difficulty is compared against the same
            // instant.
            var time = _dateTimeService.Now(DateTimeType.Monotonic);

            // One event can advance quests at several difficulties if each has a matching current
            // quest.
            var difficulties = EnumUtils.GetValues<QuestDifficulty>();
            foreach (var difficulty in difficulties)
            {
                var questProgress = questProgressReadonly.GetCurrentQuest(difficulty);
                
                if (questProgress == null)
                    continue;

                var quest = questProgress.quest;
                // && binds tighter than ||. Quest "Red" with signal "Red" matches. Quest "" with
                // signal null matches. Quest "" with signal "Red" does not match, and neither does
                // quest "Red" with signal null.
                bool isGeneralOrMatchesSubQuestType = quest.subQuestType == subQuestType || string.IsNullOrEmpty(quest.subQuestType) && string.IsNullOrEmpty(subQuestType);
                
                if (quest.GetQuestType() == questType && isGeneralOrMatchesSubQuestType)
                {
                    // A start time in the future means the quest is still waiting, and events
                    // during the wait are dropped rather than stored.
                    if (questProgress.startTime <= time)
                    {
                        // The amount is applied inside the transaction, which also receives the
                        // difficulty and the date service.
                        _userDataModel.ModifyProgress(new IncreaseCurrentAmountOfQuestTransaction(difficulty, amount, _dateTimeService));
                    }
                }
            }
        }
    }
}
