/*
 * Declares a switch that times loading, stores the result, and reports whether loading screen
 * hints have enough time to be read.
 */
namespace fenlevio.application
{
    public interface IHintTextPerformanceSwitch
    {
        bool HasEnoughTimeToReadLoadingScreenHints { get; }

        void StartMeasureLoadingTime();
        void EndMeasureLoadingTimeAndStoreResult();
    }
}
