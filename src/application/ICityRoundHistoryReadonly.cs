/*
 * Declares queries over recorded rounds: win rate and average shots left for a level range and
 * tier, and total wins over a range. It also reports whether recording has started at all, or
 * started at or before a given city and level.
 */
namespace fenlevio.application
{
    public interface ICityRoundHistoryReadonly
    {
        float GetWinRate(int minLevel, int maxLevel, int tier);
        float GetAverageShotsLeft(int minLevel, int maxLevel, int tier);
        int GetTotalWins(int minLevel, int maxLevel);
        bool HasStartedRecording();
        bool StartedRecordingAtOrBefore(int city, int level);
    }
}
