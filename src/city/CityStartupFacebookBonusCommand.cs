/*
 * Shows the Facebook connection bonus dialog when the availability check reports it and waits for
 * it. HasShownDialog then tells callers whether it was shown.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupFacebookBonusCommand : AsyncCommand
    {
        public bool HasShownDialog { get; private set; }

        protected override IEnumerator Run()
        {
            // Activate the Fb bonus
            bool shouldShowFacebookConnectionBonusDialog = _commandFactory.Get<IsFacebookConnectBonusAvailableCommand>().Execute(true);
            if (shouldShowFacebookConnectionBonusDialog)
            {
                yield return _commandFactory.Get<ShowFacebookConnectionBonusDialogCommand>().ExecuteAsync();
            }

            // Set only after any dialog has finished, so it should be read once Run has completed.
            HasShownDialog = shouldShowFacebookConnectionBonusDialog;
        }
    }
}
