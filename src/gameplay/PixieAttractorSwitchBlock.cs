/*
 * A logic switch that, while on, exposes the grid nodes of its configured grid group as pixie
 * attractors; when off or without a group it exposes none.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class PixieAttractorSwitchBlock : BaseLogicSwitchBlock
    {
        private GridGroupBlock _gridGroup;
        private bool _isActive;

        public void Setup(PixieAttractorSwitchConfig config, LogicLineDeserializer logicLineDeserializer, Dictionary<int, GridGroupBlock> createdGridGroups)
        {
            SetupSwitchBase(config, logicLineDeserializer);
            // A negative gridGroupRef means no group; a non-negative ref missing from
            // createdGridGroups throws KeyNotFoundException.
            if (config.gridGroupRef >= 0)
            {
                _gridGroup = createdGridGroups[config.gridGroupRef];
            }
        }

        public ReadOnlyCollection<GridNodeData> GetAttractingGridNodes()
        {
            // _isActive starts false, so an empty read-only list is returned until the on handler
            // runs.
            if (_gridGroup == null || !_isActive)
            {
                return new List<GridNodeData>().AsReadOnly();
            }
            return _gridGroup.GridNodes;
        }

        protected override void HandleOnInternal()
        {
            _isActive = true;
        }

        protected override void HandleOffInternal()
        {
            _isActive = false;
        }
    }
}
