/*
 * Maps a central play button action type to a short step name and sends it through the tracking
 * service's play-button event.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TrackCentralPlayButtonTapCommand : BaseCommand
    {
        [Inject] protected ITrackingService _trackingService;

        public void Execute(CentralPlayButtonActionType currentActionType)
        {
            // For an unmatched type, a warning is logged and the event is still sent with an empty
            // step name.
            string stepName3 = string.Empty;
            switch (currentActionType)
            {
                case CentralPlayButtonActionType.PlayNextLevel:
                    stepName3 = "play";
                    break;
                case CentralPlayButtonActionType.BuildNextBuilding:
                    stepName3 = "build";
                    break;
                case CentralPlayButtonActionType.GoToNextCity:
                    stepName3 = "city";
                    break;
                default:
                    SBDebug.LogWarning("Invalid play button action type for tracking" + currentActionType);
                    break;
            }

            // This is sent in every case, including the default case.
            _trackingService.TrackPlayButton(stepName3);
        }
    }
}
