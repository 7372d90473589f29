/*
 * Round outcome values for tracking, with RoundLost at 0 as the default.
 */
namespace fenlevio.application
{
    public enum TrackingRoundOutcome
    {
        RoundLost = 0,
        RoundWon = 1,
        RoundQuitOrCanceled = 2
    }
}
