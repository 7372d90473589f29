/*
 * Chooses the competition multiplier for a level tier. A tier the player has not beaten yet gets
 * its own multiplier. A tier at or below the highest beaten tier gets the tier-1 multiplier.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class GetCompetitionTierMultiplierCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        
        public GetCompetitionTierMultiplierCommand()
        {
        }

        public int Execute(CompetitionTimedEvent timedEvent, TierPath tierPath)
        {
            int multiplier;
            
            int highestBeatenTier = 0;
            ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(tierPath.City);
            ILevelProgressReadonly levelProgress = cityProgress.GetLevelProgress(tierPath.nodePath);
            // With no progress for this level, the highest beaten tier stays 0, so any tier of 1
            // or more counts as not yet beaten.
            if (levelProgress != null)
            {
                highestBeatenTier = levelProgress.GetHighestBeatenTier();
            }
            
            // Example: if the highest beaten tier is 2, playing tier 3 gets tier 3's multiplier,
            // while replaying tier 2 gets tier 1's.
            if (highestBeatenTier < tierPath.tier)
            {
                multiplier = timedEvent.GetTierMultiplier(tierPath.tier);
            }
            else
            {
                multiplier = timedEvent.GetTierMultiplier(1);
            }
            
            return multiplier;
        }
    }
}
