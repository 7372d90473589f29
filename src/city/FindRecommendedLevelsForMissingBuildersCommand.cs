/*
 * Returns recommended level nodes for the missing builders of a config. It runs all level nodes of
 * the current city config through a FilterSet of level-node filters. Each filter is flagged with
 * AllowEmptyResult or PreventEmptyResult.
 */
using System.Collections.Generic;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class FindRecommendedLevelsForMissingBuildersCommand : BaseCommand
    {
        [Inject] protected CityModel _cityModel;

        public List<LevelNodeConfig> Execute(IBuildersDependentConfig missingBuildersConfig)
        {
            // List order: unlocked, missing builder from the config, uncollected builder on any
            // tier, not mastered, uncollected builder on the current tier, then current tier 1, 2
            // and 3. FindRecommendedLevelsForMissingBuildersOfConfigCommand uses the same filters
            // in a different order.
            var filter = new FilterSet<LevelNodeConfig>
            {
                new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult(),
                new HasMissingBuilderLevelNodeFilter(missingBuildersConfig).PreventEmptyResult(),
                new HasUncollectedBuilderOnAnyTierLevelNodeFilter(_cityModel).PreventEmptyResult(),
                new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult(),
                new HasUncollectedBuilderOnCurrentTierLevelNodeFilter(_cityModel).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult()
            };

            return filter.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
        }
    }
}
