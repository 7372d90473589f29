/*
 * Declares LoginState, whose first member None is its default value. It also declares an
 * injectable identity service that initialises, logs in or out, and tries a first login or a
 * silent re-sign-in.
 */
using System.Collections.Generic;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio
{
    public enum LoginState
    {
        None,
        LoggedIn,
        LoggingIn,
        LoggedOut
    }

    public interface ISocialIdentityService : IInjectable
    {
        void Initialize();

        LoginState LoginState { get; }
        /// <summary>
        /// ConflictResolutionComplete is a signal with no payload. ShouldTrySyncUserData has a
        /// setter, so callers can change it.
        /// </summary>
        Signal ConflictResolutionComplete { get; }
        bool ShouldTrySyncUserData { get; set; }

        void TryFirstLoginOrSilentResignIn();
        void Login();
        void Logout();
        void HandleFacebookLogin();
        /// <summary>
        /// Writes this service's tracking parameters into a dictionary the caller supplies.
        /// </summary>
        void AddTrackingParametersTo(Dictionary<string, object> data);
    }
}
