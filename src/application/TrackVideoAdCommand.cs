/*
 * Builds a parameter map for one video ad event and sends it to the tracking service.
 * VideoAdTrackingData holds the event's fields. Execute copies them under short keys, and for ads
 * shown during gameplay it also asks CompileGameplayResultsCommand for results that add their own
 * entries.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application {
    public class VideoAdTrackingData
    {
        public readonly bool inGameplay;
        public readonly int adTime;
        public readonly string origin;
        public readonly string provider;
        public readonly string userAction;
        public readonly int netLives;
        
        public VideoAdTrackingData(bool inGameplay,int adTime, string origin, string provider, string userAction, int netLives)
        {
            this.inGameplay = inGameplay;
            this.adTime = adTime;
            this.origin = origin;
            this.provider = provider;
            this.userAction = userAction;
            this.netLives = netLives;
        }
    }

    public class TrackVideoAdCommand : BaseCommand {
        [Inject] protected ITrackingService _trackingService;
		
        public TrackVideoAdCommand() {
        }

        public void Execute(VideoAdTrackingData trackingData) {
            // Ordinal comparison makes keys case-sensitive, exact matches.
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.Ordinal);
            // With null data nothing is tracked at all.
            if(trackingData != null)
            {
                // The flag is sent as 1 or 0, so true becomes 1.
                parameters["in_gp"] = (trackingData.inGameplay ? 1 : 0);
                parameters["adtime"] = trackingData.adTime;
                parameters["orgn"] = trackingData.origin;
                parameters["provider"] = trackingData.provider;
                parameters["user_action"] = trackingData.userAction;
                parameters["nlive"] = trackingData.netLives;
                
                if(trackingData.inGameplay) {
                    // If compiling or adding results throws, the error is logged and the event is
                    // still tracked, keeping the base keys and any entries added before the throw.
                    try {
                        var results = _commandFactory.Get<CompileGameplayResultsCommand>().Execute();
                        results.AddToTrackingParameters(parameters);
                    }
                    catch (Exception e)
                    {
                        SBDebug.LogError(e, "Error in TrackVideoAdCommand when attempting to track parameters");
					}
                }
                
                _trackingService.TrackVideoAd(parameters);
			}
		}
    }
}
