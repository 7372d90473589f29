/*
 * Modal asking whether the player likes the game, reporting yes, no or close as a Result.
 * Configure swaps the question text for the update variant.
 */
using TMPro;
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// <see cref="ShowRateMeDialogCommand"/> if you want to show this.
    /// </summary>
    public class RateMeYesNoRoot : AnimatedModalSceneRoot<RateMeYesNoRoot.Result>
    {

        public enum Result
        {
            Cancel, Yes, No
        }
        
        public TextMeshProUGUI label;
        public Button yesButton;
        public Button noButton;
        public Button closeButton;
        
        public override void OnPostConstruct()
        {
            yesButton.AddClickListener(() => Dismiss(Result.Yes));
            noButton.AddClickListener(() => Dismiss(Result.No));
            // The close button and the back button both report Cancel, so callers cannot tell them
            // apart.
            closeButton.AddClickListener(() => Dismiss(Result.Cancel));
        }

        /// <summary>
        /// ShowRateMeDialogCommand calls this through the ExecuteAsync callback; true selects the
        /// update wording and false the general one.
        /// </summary>
        public void Configure(bool isUpdate)
        {
            label.text = isUpdate ? 
                L.Format(LocaKeys.RATE_ME_do_you_like_update) 
                : L.Format(LocaKeys.RATE_ME_do_you_like);
        }
        
        protected override bool HandleBackButton()
        {
            Dismiss(Result.Cancel);
            return true;
        }
    }
}
