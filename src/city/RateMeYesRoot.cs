/*
 * Modal offering to rate now, ask later or never ask again, reported to the caller as a Result.
 */
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// <see cref="ShowRateMeDialogCommand"/> if you want to show this.
    /// </summary>
    public class RateMeYesRoot : AnimatedModalSceneRoot<RateMeYesRoot.Result>
    {
        public enum Result
        {
            /// <summary>
            /// AskLater is the first member, so it is the enum's default value.
            /// </summary>
            AskLater, RateNow, Never
        }
        
        public Button closeButton;
        public Button rateNowButton;
        public Button laterButton;
        public Button neverButton;
        
        public override void OnPostConstruct()
        {
            rateNowButton.AddClickListener(() => Dismiss(Result.RateNow));
            neverButton.AddClickListener(() => Dismiss(Result.Never));
            // The close button, the later button and the back button all report AskLater; only the
            // never button reports Never.
            closeButton.AddClickListener(() => Dismiss(Result.AskLater));
            laterButton.AddClickListener(() => Dismiss(Result.AskLater));
        }
        
        protected override bool HandleBackButton()
        {
            Dismiss(Result.AskLater);
            return true;
        }
    }
}
