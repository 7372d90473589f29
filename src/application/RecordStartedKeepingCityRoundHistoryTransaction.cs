/*
 * Stores the highest beaten level at the moment the city one round history starts recording. Any
 * earlier value is overwritten.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class RecordStartedKeepingCityRoundHistoryTransaction : BaseProgressTransaction
    {
        private readonly NodePath _highestBeatenLevel;

        public RecordStartedKeepingCityRoundHistoryTransaction(NodePath highestBeatenLevel)
        {
            _highestBeatenLevel = highestBeatenLevel;
        }

        public override void Execute(UserProgress progress)
        {
            progress.cityOneRoundHistory.maxLevelAtStartOfRecording = _highestBeatenLevel;
        }
    }
}
