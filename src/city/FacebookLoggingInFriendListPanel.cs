/*
 * Logging-in panel variant that also shows the provider's score when configured.
 */
using TMPro;

namespace fenlevio.city
{
    public class FacebookLoggingInFriendListPanel : application.FacebookLoggingInPanel
    {
        public TextMeshProUGUI scoreLabel;

        /// <summary>
        /// Runs the base setup first, then fills the score label from the provider's score data.
        /// </summary>
        protected override void OnConfigure ()
        {
            base.OnConfigure ();
            scoreLabel.text = L.FormatNumber(FacebookUIDataProvider.scoreData.score);
        }
    }
}
