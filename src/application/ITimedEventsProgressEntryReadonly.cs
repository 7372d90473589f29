/*
 * Read-only progress entry for one timed event. It holds the started and expired marks, a
 * collection check per reward id, and sub-views for treasure hunt, offer, survival and competition
 * progress.
 */
namespace fenlevio.application
{
    public interface ITimedEventsProgressEntryReadonly
    {
        bool IsMarkedAsExpired();
        bool IsRewardCollected(string rewardId);
        ITreasureHuntProgressReadonly GetTreasureHuntProgress();
        ITimedEventOfferProgressReadonly GetOfferProgress();
        ITimedEventSurvivalProgressReadonly GetSurvivalProgress();
        ITimedEventCompetitionProgressReadonly GetCompetitionProgress();
        bool IsMarkedAsStarted();
    }
}
