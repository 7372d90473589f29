/*
 * Panel for the logged-out state: its optional button starts a Facebook login, and it can show or
 * hide a coin bonus offered for connecting, with the amount formatted by L.FormatNumber.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class FacebookLoggedOutPanel : BaseFacebookStatePanel
    {
        public GameObject connectionBonusContainer;
        public Button button;
        public TextMeshProUGUI coinsAmountLabel;

        protected override void OnConfigure ()
        {
            if (button != null)
            {
                button.AddClickListener(HandleButtonClick);
            }
        }

        private void HandleButtonClick ()
        {
            // Login is only requested from the LoggedOut state, so clicks during LoggingIn or
            // LoggedIn are rejected with a warning.
            if(FacebookUIDataProvider.facebookService.LoginState == LoginState.LoggedOut) {
                FacebookUIDataProvider.facebookService.Login();
            } else {
                SBDebug.LogWarning("Rejecting facebook login attempt because of wrong login state", "state = " + FacebookUIDataProvider.facebookService.LoginState);
            }
        }

        public void SetFacebookConnectionBonusState(int amount , bool isFacebookConnectionBonusEnabled)
        {
            // The label is written only when the container is assigned, so a panel with a
            // container must also have coinsAmountLabel set.
            if (connectionBonusContainer != null)
            {
                coinsAmountLabel.text = L.FormatNumber(amount);
                connectionBonusContainer.SetActive(isFacebookConnectionBonusEnabled);
            }
        }
    }
}
