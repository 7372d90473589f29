namespace fenlevio.gameplay
{
    /// <summary>
    /// Read-only cannon input statistics.
    /// </summary>
    public interface ICannonInputStatisticsReadonly
    {
        /// <summary>
        /// The remaining getters return counts of each input kind.
        /// </summary>
        int GetNumDrags();
        int GetNumTaps();
        int GetNumCancels();
        int GetNumShortAimStart();
        int GetNumShortAimStartCancel();
        // all based on aiming length and the matching range length
        int GetTotalShortRangeAimPercent();
        int GetTotalMidRangeAimPercent();
        int GetTotalLongRangeAimPercent();
    }
}
