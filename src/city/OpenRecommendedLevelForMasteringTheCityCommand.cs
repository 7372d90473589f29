using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenRecommendedLevelForMasteringTheCityCommand : BaseOpenRecommendedLevelCommand
    {
        protected override NodePath GetNodePath()
        {
            // Filters narrow in order; an empty-allowed step may leave nothing, a prevent-empty
            // step keeps its input when it would filter everything out.
            FilterSet<config.LevelNodeConfig> filterSet = new FilterSet<config.LevelNodeConfig>
            {
                new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult(), // this filter allows the FilterSet to return an empty collection unless the filter is explicitly set to PreventEmptyResult
                new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult(), // if this filter finds a node it must return it (it should no be empty or filtered out)
                new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult()
            };

            var result = filterSet.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
            if (result.Count == 0)
            {
                return new NodePath();
            }
            // Any node of the final candidate set is taken.
            return result.Any().path;
        }

        protected override StartLevelDialogHighlightData GetDialogHighlights()
        {
            return new StartLevelDialogHighlightData();
        }
    }
}
