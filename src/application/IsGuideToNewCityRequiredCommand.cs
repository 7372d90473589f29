/*
 * Decides whether to guide the player to a newer city by comparing the unlocked-city count from
 * saved progress with the city of the last revealed monument, then checking that city against the
 * world city list.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.application
{
    public class IsGuideToNewCityRequiredCommand : BaseCommand
    {

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ContentService _contentService;


        public IsGuideToNewCityRequiredCommand() { }

        public bool Execute()
        {
            IWorldProgressReadonly worldProgress = _userDataModel.GetProgress().GetWorldProgress();

            NodePath pathNode = _commandFactory.Get<GetLastRevealedMonumentCommand>().Execute();
            int cityXOfLastMonument = pathNode.city;

            // For example, 3 cities unlocked with the last monument in city 1 gives true unless
            // city 1 is the last city, while 2 unlocked always gives false.
            return  worldProgress.GetCitiesUnlocked() > 2 &&
                    worldProgress.GetCitiesUnlocked() > cityXOfLastMonument &&
                    !_contentService.GetWorldCities().IsLastCity(cityXOfLastMonument);
        }
    }
}
