/*
 * Logged-out panel variant that also shows the provider's score when configured.
 */
using TMPro;

namespace fenlevio.city
{
    public class FacebookLoggedOutFriendListPanel : application.FacebookLoggedOutPanel
    {
        public TextMeshProUGUI scoreLabel;
        
        /// <summary>
        /// Runs the base setup first, so the button listener is attached before the score label is
        /// filled.
        /// </summary>
        protected override void OnConfigure ()
        {
            base.OnConfigure ();
            scoreLabel.text = L.FormatNumber(FacebookUIDataProvider.scoreData.score);
        }
    }
}
