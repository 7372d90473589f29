/*
 * Declares an injectable service that starts performance detection over a given measurement
 * duration and later finishes it.
 */
using fenlevio.foundation;

namespace fenlevio
{
    public interface IFrameRateService : IInjectable
    {
        void StartPerformanceDetection(float measurementDuration);
        void FinishPerformanceDetection();
    }
}
