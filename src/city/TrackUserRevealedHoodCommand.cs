/*
 * Sends a tracking event for unlocked time-locked content, recording the given source and the last
 * built monument's path as a string.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TrackUserRevealedHoodCommand : BaseCommand
    {
        [Inject] protected ITrackingService _trackingService = null;

        public void Execute(NodePath lastBuiltMonument, string source)
        {
            _trackingService.TrackEvent("user_unlocked_time_locked_content", new Dictionary<string, object>()
            {
                { "param", source },
                { "st1", lastBuiltMonument.ToString() },
            });
        }
    }
}
