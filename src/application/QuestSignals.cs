/*
 * Injectable set of signals through which game code reports quest-relevant actions;
 * QuestController listens to every one. Most signals carry a sub-quest enum, whose name is matched
 * against a quest's sub-quest string, plus an int amount. makePointsSignal carries only an amount
 * and beatTierOrHigherSignal only a tier. The parameterless signals each count as one action.
 */
using Alsanor.Signals;
using fenlevio.application;

namespace fenlevio.application
{
    public class QuestSignals : IInjectable
    {
        public readonly Signal<MatchDropBubbleColorSubQuestType, int> matchDropXBubblesOfColorSignal = new Signal<MatchDropBubbleColorSubQuestType, int>();
        public readonly Signal<int> makePointsSignal = new Signal<int>();
        public readonly Signal<BeatLevelTierSubQuestType> beatTierOrHigherSignal = new Signal<BeatLevelTierSubQuestType>();
            
        public readonly Signal<ObjectiveSubQuestType, int> doObjectiveSignal = new Signal<ObjectiveSubQuestType, int>();
        public readonly Signal<ActivatePowerUpSubQuestType, int> activatePowerUpSignal = new Signal<ActivatePowerUpSubQuestType, int>();
        public readonly Signal<BoostSubQuestType, int> activateBoostSignal = new Signal<BoostSubQuestType, int>();

        /// <summary>
        /// Carries no sub-quest, so only SpinAnyWheelXAmount quests with an empty sub-quest
        /// advance.
        /// </summary>
        public readonly Signal spinWheelSignal = new Signal();  
        public readonly Signal<CoinsActionSubQuestType, int> doCoinsSignal = new Signal<CoinsActionSubQuestType, int>();
        
        /// <summary>
        /// These four all advance DoXTimesCityRelated. The controller attaches Beavers, Factory,
        /// Monument or Trader respectively.
        /// </summary>
        public readonly Signal collectBuilderSignal = new Signal();  
        public readonly Signal upgradeFactorySignal = new Signal();  
        public readonly Signal buildMonumentSignal = new Signal();  
        public readonly Signal makeTradeDealSignal = new Signal();  
    }
}
