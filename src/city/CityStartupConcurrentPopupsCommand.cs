using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// Runs the social-bonus popup and the rate-the-app popup one after the other, never both at
    /// once.
    /// </summary>
    public class CityStartupConcurrentPopupsCommand : BaseAsyncCommand
    {
        public Coroutine ExecuteAsnyc(GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(Run(gameplayResultsParameters));
        }

        private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
        {
            // Show Facebook popup - i.e. activate Fb available bonus
            CityStartupFacebookBonusCommand facebookCommand = _commandFactory.Get<CityStartupFacebookBonusCommand>();
            // The popup must finish before HasShownDialog is read, because the flag is only set at
            // the end of that command.
            yield return facebookCommand.ExecuteAsync();

            // If the Facebook dialog is shown, we cannot show Rate Me
            if (!facebookCommand.HasShownDialog)
            {
                // Show the Rate Me popup
                yield return _commandFactory.Get<CityStartupRateAppCommand>().ExecuteAsync(gameplayResultsParameters);
            }
        }
    }
}
