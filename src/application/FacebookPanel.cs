/*
 * Switches between the three Facebook state panels. Configure hands the same data provider to all
 * three, and Update polls the service's LoginState every frame and activates the matching panel.
 * The bonus state goes only to the logged-out and logging-in panels.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class FacebookPanel : MonoBehaviour
    {
        public FacebookLoggedOutPanel loggedOutPanel;
        public FacebookLoggingInPanel loggingInPanel;
        public FacebookLoggedInPanel loggedInPanel;

        private FacebookUIDataProvider _facebookDataProvider;

        /// <summary>
        /// A null provider leaves the child panels unconfigured, and Update then never toggles
        /// them.
        /// </summary>
        public void Configure(FacebookUIDataProvider facebookDataProvider)
        {
            _facebookDataProvider = facebookDataProvider;

            if(_facebookDataProvider != null) {
                loggedOutPanel.Configure(facebookDataProvider);
                loggingInPanel.Configure(facebookDataProvider);
                loggedInPanel.Configure(facebookDataProvider);
            }
        }

        /// <summary>
        /// The logged-in panel has no bonus display, so only two panels receive the values.
        /// </summary>
        public void SetFacebookConnectionBonusState(int amount, bool isFacebookConnectionBonusEnable)
        {
            loggedOutPanel.SetFacebookConnectionBonusState(amount, isFacebookConnectionBonusEnable);
            loggingInPanel.SetFacebookConnectionBonusState(amount, isFacebookConnectionBonusEnable);

        }

        /// <summary>
        /// Each frame at most one panel is active; a state other than the three checked would hide
        /// all of them.
        /// </summary>
        void Update()
        {
            if (_facebookDataProvider != null)
            {
                var facebookService = _facebookDataProvider.facebookService;
                loggedOutPanel.gameObject.SetActive(facebookService.LoginState == LoginState.LoggedOut);
                loggingInPanel.gameObject.SetActive(facebookService.LoginState == LoginState.LoggingIn);
                loggedInPanel.gameObject.SetActive(facebookService.LoginState == LoginState.LoggedIn);
            }
        }
    }
}
