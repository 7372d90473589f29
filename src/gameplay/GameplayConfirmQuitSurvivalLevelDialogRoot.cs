/*
 * Quit-confirmation modal for survival levels with a caller-supplied header. Button listeners are
 * attached once in OnPostConstruct, after the base setup. OK dismisses with Ok. Cancel, Close and
 * the back button dismiss with Cancel.
 */
using TMPro;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayConfirmQuitSurvivalLevelDialogRoot : AnimatedModalSceneRoot<DefaultModalUserAction>
    {
        public Button okButton;
        public Button cancelButton;
        public Button closeButton;
        public TextMeshProUGUI headerLabel;


        public override void OnPostConstruct ()
        {
            base.OnPostConstruct();

            okButton.AddClickListener(HandleOkButton);
            cancelButton.AddClickListener(HandleCancelButton);
            closeButton.AddClickListener(HandleCancelButton);
        }

        /// <summary>
        /// Only sets the header text. Buttons are already wired in OnPostConstruct.
        /// </summary>
        public void Configure (string headerText)
        {
            this.headerLabel.text = headerText;
        }

        private void HandleOkButton ()
        {
            this.Dismiss(DefaultModalUserAction.Ok);
        }

        private void HandleCancelButton ()
        {
            this.Dismiss(DefaultModalUserAction.Cancel);
        }

        protected override bool HandleBackButton ()
        {
            this.Dismiss(DefaultModalUserAction.Cancel);
            return true;
        }
    }
}
