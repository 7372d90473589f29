/*
 * Sends a Facebook tracking event carrying an action and an optional parameter; login also fires
 * one extra tracking event.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.foundation
{
    public class TrackFacebookCommand : BaseCommand
    {
        #region Dependencies
        [Inject] 
        protected application.ITrackingService _trackingService;
        #endregion

        public void Execute(string action, string param = null)
        {
            // Uses ordinal key comparison, so the "action" and "param" keys match exactly.
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.Ordinal);
            parameters["action"] = action;

            // A null or empty param is left out of the event instead of being sent blank.
            if(!string.IsNullOrEmpty(param)) {
                parameters["param"] = param;
            }
            
            _trackingService.TrackFacebook(parameters);

            // Only the exact "login" action triggers the extra event through
            // TrackAdjustEventCommand.
            if (action == "login")
            {
                _commandFactory.Get<TrackAdjustEventCommand>().Execute("ixumjo");
            }
        }
    }
}
