/*
 * Three commands send analytics: a funnel step, with an extra Adjust event at one step; a
 * hard-currency funnel step built into a parameter dictionary; and a performance measurement
 * bracketed by Start and Stop. TrackPerformanceCommand keeps its tracker between those two calls,
 * so Stop must run on the same instance as Start.
 */
using System.Collections.Generic;

using fenlevio.gameplay;
using fenlevio.foundation;

namespace fenlevio.application {
    public class TrackFunnelCommand : BaseCommand {
        [Inject]
        protected ITrackingService _trackingService;

        [Inject]
        protected IAdjustService _adjustService;

        public void Execute(FunnelStep step) {
            _trackingService.TrackFunnel(step);
            // Only the level12_end_claim step also sends an Adjust event, passing the tracking
            // service along with the token.
            if (step == FunnelStep.level12_end_claim) {
                _adjustService.Track("ADJUST_SIGNUP_EVENT_TOKEN", _trackingService);
            }

        }
    }

    public class TrackHardCurrencyFunnelCommand : BaseCommand {
        [Inject]
        protected ITrackingService _trackingService;

        public void Execute(HardCurrencyFlowTrackingData trackingData, HardCurrencyFunnelStep step) {

            var trackingDictionary = new Dictionary<string, object>(System.StringComparer.Ordinal);

            trackingData.IncrementStepIndex();
            trackingData.AddParametersToTrackingCall(trackingDictionary);

            // Set after the flow parameters, so this value replaces any "step" key they added.
            trackingDictionary["step"] = step.ToString();

            if (trackingData.inGameplay) {
                // A failure compiling gameplay results is logged and swallowed, so the funnel
                // event is still sent.
                try {
                    var gameplayResultsParameters = _commandFactory.Get<CompileGameplayResultsCommand>().Execute();
                    gameplayResultsParameters.AddToTrackingParameters(trackingDictionary);
                } catch (System.Exception exception) {
                    SBDebug.LogError(exception, "Error in TrackHardCurrencyFunnelCommand");
                }
            }

            _trackingService.TrackHardCurrencyFunnel(trackingDictionary);
        }
    }

    public class TrackPerformanceCommand : BaseCommand {
        [Inject]
        protected ITrackingService   _trackingService;

        [Inject]
        protected FeatureFlags _featureFlags;

        PerformanceTracker _performanceTracker;

        public TrackPerformanceCommand Start(PerformanceTrackerData data, bool isDryRun = false) {
            // No tracker runs when the flag is off or in a dry run. Start still returns this, so a
            // later Stop does nothing.
            if (_featureFlags.trackPerformance && !isDryRun) {
                _performanceTracker = PerformanceTracker.Run(data);
            }

            return this;
        }
        public void Stop() {
            if (_performanceTracker != null) {
                PerformanceTrackerResult result = _performanceTracker.StopTracker();
                if (!result.wasInvalid) {
                    _trackingService.TrackPerformance(result);
                }
            }
        }
    }
}
