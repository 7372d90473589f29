/*
 * Modal asking the player whether they want to give feedback; every way out dismisses it with a
 * Result that the caller reads.
 */
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// <see cref="ShowRateMeDialogCommand"/> if you want to show this.
    /// </summary>
    public class RateMeFeedbackRoot : AnimatedModalSceneRoot<RateMeFeedbackRoot.Result>
    {
        public enum Result
        {
            GiveFeedback, Close,
        }
        
        public Button closeButton;
        public Button okButton;
        
        public override void OnPostConstruct()
        {
            // The close button and the back button both report Close; only the ok button reports
            // GiveFeedback.
            closeButton.AddClickListener(() => Dismiss(Result.Close));
            okButton.AddClickListener(() => Dismiss(Result.GiveFeedback));
        }
        
        protected override bool HandleBackButton()
        {
            Dismiss(Result.Close);
            return true;
        }
    }
}
