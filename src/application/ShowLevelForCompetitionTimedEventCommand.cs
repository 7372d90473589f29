/*
 * Opens the level recommended for the competition by running the recommended-level command with
 * empty show-me tracking data. It finishes when that command finishes.
 */
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// This will open levels most recommended for participating at the competition. 
    /// </summary>
    public class ShowLevelForCompetitionTimedEventCommand : BaseAsyncCommand
    {
        public ShowLevelForCompetitionTimedEventCommand()
        {
        }
        
        public UnityEngine.Coroutine ExecuteAsync(CompetitionTimedEvent timedEvent)
        {
            // Started through the shared coroutine runner instead of this command's own
            // StartCoroutine.
            return _coroutineRunner.StartRoutine(Run(timedEvent));
        }
        
        private IEnumerator Run(CompetitionTimedEvent timedEvent)
        {
            // All three tracking fields are empty strings.
            ShowMeButtonFlowTrackingData showMeButtonFlowData = new ShowMeButtonFlowTrackingData(string.Empty, string.Empty, string.Empty);
            yield return _commandFactory.Get<OpenRecommendedLevelForCompetitionCommand>().ExecuteAsync(showMeButtonFlowData);
        }
    }
}
