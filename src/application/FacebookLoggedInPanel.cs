/*
 * Panel for the logged-in state; when a button is assigned, a click asks the shared Facebook
 * service to log out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class FacebookLoggedInPanel : BaseFacebookStatePanel
    {
        [Header("Only set this if you need and have a logout button, can be null.")]
        public Button button;

        protected override void OnConfigure ()
        {
            if (button != null)
            {
                button.AddClickListener(HandleButtonClick);
            }
        }

        private void HandleButtonClick()
        {
            // Logout is only requested from the LoggedIn state; a click in any other state just
            // logs a warning with the current state.
            if(FacebookUIDataProvider.facebookService.LoginState == LoginState.LoggedIn) {
                FacebookUIDataProvider.facebookService.Logout();
            } else {
                SBDebug.LogWarning("Rejecting facebook logout attempt because of wrong login state", "state = " + FacebookUIDataProvider.facebookService.LoginState);
            }
        }
    }
}
