/*
 * Plain value holder for node counts in a full city, split into main-branch level nodes, all level
 * nodes, traders, factories and non-trader buildings.
 */
namespace fenlevio.city.config
{
    public struct FullCityNodeCounts
    {
        public int mainBranchLevelNodeCount;
        public int levelNodeCount;
        public int traderCount;
        public int factoryCount;
        public int nonTraderBuildingCount;
    }
}
