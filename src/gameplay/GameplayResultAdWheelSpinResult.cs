/*
 * Pairs a wheel spin's landing index with the reward chosen for it.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class GameplayResultAdWheelSpinResult : WheelSpinResult
    {
        public GameplayResultAdWheelReward gameplayResultAdWheelReward;

        /// <summary>
        /// Only index is taken from the generic result; the reward is attached alongside it on a
        /// new instance.
        /// </summary>
        public static GameplayResultAdWheelSpinResult FromWheelSpinResult(WheelSpinResult wheelSpinResult, GameplayResultAdWheelReward gameplayResultAdWheelReward)
        {
            var result = new GameplayResultAdWheelSpinResult();
            result.index = wheelSpinResult.index;
            result.gameplayResultAdWheelReward = gameplayResultAdWheelReward;
            return result;
        }
    }
}
