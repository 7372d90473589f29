/*
 * Registers the player in a competition's league with a display name and the current competition
 * score. The Facebook name is used when the player is logged in and player data exists. Otherwise
 * a random name comes from the competitors description config for the current language, and the
 * English config is used when that language's config does not load.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.application
{
    public class RegisterToCompetitionLeagueCommand : BaseCommand
    {
        [Inject] protected ILeagueService _leagueService;
        [Inject] protected IFacebookService _facebookService;
        [Inject] protected FacebookModel _facebookModel;

        public RegisterToCompetitionLeagueCommand()
        {
        }

        public void Execute(CompetitionTimedEvent timedEvent)
        {
            string competitorName = null;
            if (_facebookService.LoginState == LoginState.LoggedIn && _facebookModel.playerData != null)
            {
                competitorName = _facebookModel.playerData.Name;
            }

            // An empty Facebook name counts as missing, just like a null one.
            if (string.IsNullOrEmpty(competitorName))
            {
                TimedEventCompetitionCompetitorsDescriptionConfig descriptionConfig = LoadCompetitorDescriptionConfig(LocalizationService.GetCurrentLanguage());
                // Unity objects test as false when they are null or destroyed, so this catches a
                // resource that did not load.
                if (!descriptionConfig)
                {
                    descriptionConfig = LoadCompetitorDescriptionConfig(LocalizationConstants.Language.en);
                }

                competitorName = descriptionConfig.GetRandomName();
            }
            
            // The score sent is the competition resource amount already stored in the event's
            // progress.
            int score = timedEvent.progress.GetCompetitionProgress().GetCompetitionResourceAmount();
            _leagueService.RegisterToLeague(timedEvent.id, competitorName, score);
        }

        private TimedEventCompetitionCompetitorsDescriptionConfig LoadCompetitorDescriptionConfig(LocalizationConstants.Language language)
        {
            // Example: for language en the path is
            // "TimedEventCompetitionCompetitors/en/competitors".
            return Resources.Load<TimedEventCompetitionCompetitorsDescriptionConfig>("TimedEventCompetitionCompetitors/" + language + "/competitors");
        }
    }
}
