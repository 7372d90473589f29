/*
 * Thank-you modal with no result value; the close button, the ok button and the back button all
 * just dismiss it.
 */
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// <see cref="ShowRateMeDialogCommand"/> if you want to show this.
    /// </summary>
    public class RateMeThankYouRoot : AnimatedModalSceneRoot
    {
        public Button closeButton;
        public Button okButton;
        
        public override void OnPostConstruct()
        {
            // Both buttons behave the same, so the caller only waits for the modal to close.
            closeButton.AddClickListener(() => Dismiss());
            okButton.AddClickListener(() => Dismiss());
        }
        
        protected override bool HandleBackButton()
        {
            Dismiss();
            return true;
        }
    }
}
