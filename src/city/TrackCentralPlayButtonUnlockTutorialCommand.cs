/*
 * Sends a "tutorial" tracking event for the central play button tutorials. st1 is always
 * "play_button", and st2 names the tutorial type.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TrackCentralPlayButtonUnlockTutorialCommand : BaseCommand
    {
        /// <summary>
        /// None has no case in Execute and goes to the warning branch.
        /// </summary>
        public enum TutorialType
        {
            None,
            UnlockButtonWithTiers,
            UnlockButton,
            BuildMonument
        }
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected ConfigService _configService;

        public void Execute(TutorialType type)
        {
            // Unmatched types, None included, log a warning and still send the event with an empty
            // st2.
            string tutorialName = string.Empty;

            switch (type)
            {
                case TutorialType.UnlockButtonWithTiers:
                    tutorialName = "unlock_tiers";
                    break;
                case TutorialType.UnlockButton:
                    tutorialName = "unlock";
                    break;
                case TutorialType.BuildMonument:
                    tutorialName = "build_monument";
                    break;
                default:
                    SBDebug.LogWarning("Unsupported tutorial type for central play button tutorial tracking: " + type);
                    break;
            }

            // One event is sent per call, with exactly these two keys.
            _trackingService.TrackEvent("tutorial", new Dictionary<string, object>
            {
                {"st1", "play_button"},
                {"st2", tutorialName}
            });
        }
    }
}
