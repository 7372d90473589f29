/*
 * Modal reporting a failed purchase; it closes through its dismiss button, and its back-button
 * override returns false.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class PurchaseFailedRoot : AnimatedModalSceneRoot
    {
        public Button dismissButton;

        public override void OnPostConstruct()
        {
            dismissButton.AddClickListener(Dismiss);
        }

        protected override bool HandleBackButton()
        {
            return false;
        }
    }
}
