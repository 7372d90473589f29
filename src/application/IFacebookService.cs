/*
 * Declares an injectable Facebook login service, initialised with a tracking service and a Graph
 * API version. It exposes the login state, user id and token string, and signals for completed
 * login and logout.
 */
using Alsanor.Signals;

namespace fenlevio.application
{
    public interface IFacebookService : IInjectable
    {
        LoginState LoginState { get; }
        string UserId { get; }
        string UserTokenString { get; }
        void Initialize(ITrackingService trackingService, string graphAPIVersion);
        void Login();
        void Logout();
        Signal LoginCompleteSignal { get; }
        Signal LogoutCompleteSignal { get; }
    }
}
