/*
 * Stores a given building progress for a node path in city progress, and reports the path's city
 * through CityIndex.
 */
using fenlevio.city;

namespace fenlevio.application
{
    public class SetBuildingProgressTransaction : BaseCityProgressTransaction
    {
        private readonly NodePath _nodePath;
        private readonly BuildingProgress _buildingProgress;

        public SetBuildingProgressTransaction(NodePath nodePath, BuildingProgress buildingProgress)
        {
            _nodePath = nodePath;
            _buildingProgress = buildingProgress;
        }

        public override void Execute(CityProgress progress)
        {
            progress.SetBuildingProgress(_nodePath, _buildingProgress);
        }

        /// <summary>
        /// The city is read from the node path, so the index always matches the node being written.
        /// </summary>
        public override int CityIndex { get { return _nodePath.city; } }
    }
}
