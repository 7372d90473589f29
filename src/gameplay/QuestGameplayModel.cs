/*
 * Holds one injectable map from quest difficulty to an integer amount, starting empty.
 */
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.gameplay {
    public class QuestGameplayModel : IInjectable {
        public Dictionary<QuestDifficulty, int> questAmountCollectedBeforeLevel = new Dictionary<QuestDifficulty, int>();
    }
}
