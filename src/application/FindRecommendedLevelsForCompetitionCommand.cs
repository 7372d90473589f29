/*
 * Picks the levels to suggest for a competition by running every level node of the current city
 * config through a chain of filters.
 */
using System.Collections.Generic;
using fenlevio.city;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class FindRecommendedLevelsForCompetitionCommand : BaseCommand
    {
        [Inject] protected CityModel _cityModel;

        public FindRecommendedLevelsForCompetitionCommand()
        {
        }

        /// <summary>
        /// Looks up the last unlocked levels filtered by their max available tier.
        /// </summary>
        /// <returns>All last unlocked levels in the highest available tier.</returns>
        public List<LevelNodeConfig> Execute()
        {
            // The unlocked, companion-boost and not-mastered filters come first. The three tier
            // filters that follow differ only in their tier argument, which is added as 3, then 2,
            // then 1.
            var priorityFilter = new FilterSet<LevelNodeConfig>()
                .Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult())
                .Add(new HasCompanionBoostLevelNodeFilter(_cityModel).AllowEmptyResult())
                .Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult())
                .Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult())
                .Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult())
                .Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());

            // The candidate pool is every level node in the current city config.
            return priorityFilter.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
        }
    }
}
