/*
 * Records the result of one played round as a history entry keyed by round id. The entry is stored
 * only for rounds in city 1; for any other city it is built and then not kept.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class RecordEndOfRoundTransaction : BaseProgressTransaction
    {
        private readonly string _roundId;
        private readonly TierPath _levelTier;
        private readonly int _shotsLeft;
        private readonly int _extraShotsBought;
        private readonly TrackingRoundOutcome _outcome;
        private readonly int _playerAge;

        public RecordEndOfRoundTransaction(string roundId, TierPath levelTier, int shotsLeft, int extraShotsBought,
            TrackingRoundOutcome outcome, int playerAge)
        {
            _roundId = roundId;
            _levelTier = levelTier;
            _shotsLeft = shotsLeft;
            _extraShotsBought = extraShotsBought;
            _outcome = outcome;
            _playerAge = playerAge;
        }

        public override void Execute(UserProgress progress)
        {
            // Level and tier come from the tier path; the city number is used only by the check
            // below.
            var roundHistoryEntry = new RoundProgressEntry(_shotsLeft, _outcome, _levelTier.Level, _levelTier.tier,
                _extraShotsBought, _playerAge);
            if (_levelTier.City == 1)
            {
                // This assigns through the indexer, so a repeated round id replaces the earlier
                // entry instead of throwing.
                progress.cityOneRoundHistory.roundsPlayed[_roundId] = roundHistoryEntry;
            }
        }
    }
}
