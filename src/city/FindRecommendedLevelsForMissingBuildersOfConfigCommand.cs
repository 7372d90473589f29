/*
 * Returns recommended level nodes for the missing builders of a config. It runs all level nodes of
 * the current city config through a FilterSet of level-node filters.
 */
using System.Collections.Generic;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class FindRecommendedLevelsForMissingBuildersOfConfigCommand : BaseCommand
    {
        [Inject] protected CityModel _cityModel;

        public List<LevelNodeConfig> Execute(IBuildersDependentConfig missingBuildersConfig)
        {
            // Compared with FindRecommendedLevelsForMissingBuildersCommand, the current-tier-1
            // filter comes before both uncollected-builder filters. The current-tier uncollected
            // filter also precedes the any-tier one, and the unlocked filter carries no
            // AllowEmptyResult flag.
            var filter = new FilterSet<LevelNodeConfig>
            {
                new IsUnlockedLevelNodeFilter(_cityModel),
                new HasMissingBuilderLevelNodeFilter(missingBuildersConfig).PreventEmptyResult(),
                new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult(),
                new HasUncollectedBuilderOnCurrentTierLevelNodeFilter(_cityModel).PreventEmptyResult(),
                new HasUncollectedBuilderOnAnyTierLevelNodeFilter(_cityModel).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult()
            };

            return filter.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
        }
    }
}
