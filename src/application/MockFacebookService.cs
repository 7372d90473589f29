using Alsanor.Signals;

namespace fenlevio.application
{
    public class MockFacebookService : IFacebookService, Alsanor.Utils.IInjectable
    {
        public LoginState LoginState { get; set; }
        public string UserId { get; set; }
        public string UserTokenString { get; set; }

        public MockFacebookService()
        {
            LoginState = LoginState.LoggedOut;
        }    
    
        public void Initialize(ITrackingService trackingService, string graphAPIVersion)
        {
        }

        /// <summary>
        /// LoginState does not change here; it changes only when a caller sets the property.
        /// </summary>
        public void Login()
        {
        }

        public void Logout()
        {
        }

        Signal _loginCompleteSignal = new Signal();
        public Signal LoginCompleteSignal { get { return _loginCompleteSignal; }}

        Signal _logoutCompleteSignal = new Signal();
        public Signal LogoutCompleteSignal { get { return _logoutCompleteSignal; } }
    }
}
