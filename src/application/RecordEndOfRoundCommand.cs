/*
 * Appends a round record to progress, but only for rounds played in the forest city. The first
 * time it records, it also stores the furthest node reached, so the history has a starting point.
 */
using fenlevio.city;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class RecordEndOfRoundCommand : BaseNoAllocCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ITrackingService _trackingService;

        public RecordEndOfRoundCommand()
        {
        }

        public void Execute (TierPath levelTier, int shotsLeft, int extraShotsBought, TrackingRoundOutcome outcome)
        {
            // Rounds in any other city are not recorded.
            if (levelTier.City != (int)CitiesOrder.City.FOREST_GREEN_HILLS)
            {
                return;
            }

            bool startedKeepingHistory = _userDataModel.GetProgress().GetCityOneRoundHistory().HasStartedRecording();
            if (!startedKeepingHistory)
            {
                // Read from the max tier path before this round's record is added.
                NodePath lastNodeWhenKeepingHistory = _userDataModel.GetProgress().GetMaxTierPath().nodePath;
                _userDataModel.ModifyProgress(new RecordStartedKeepingCityRoundHistoryTransaction(lastNodeWhenKeepingHistory));
            }

            // The int cast truncates player age to whole seconds; for example, 125.9 s becomes
            // 125.
            int totalPlaySeconds = (int)_trackingService.GetPlayerAge().TotalSeconds;
            var record = new RecordEndOfRoundTransaction(_trackingService.GetCurrentRoundId(), levelTier, shotsLeft, extraShotsBought, outcome, totalPlaySeconds);
            _userDataModel.ModifyProgress(record);
        }
    }
}
