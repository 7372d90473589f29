/*
 * Switch that exposes a grid group's nodes as attracting nodes only while it is on. The on and off
 * actions just toggle an active flag, which GetAttractingGridNodes reads.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    using System.Collections.ObjectModel;

    public class HingeAttractorSwitchBlock : BaseLogicSwitchBlock
    {
        private GridGroupBlock _gridGroup;
        private bool _isActive;


        public void Setup(HingeAttractorSwitchConfig config, LogicLineDeserializer logicLineDeserializer, Dictionary<int, GridGroupBlock> createdGridGroups)
        {
            base.SetupSwitchBase(config, logicLineDeserializer);
            // A negative reference means no group, so this block never returns any attracting
            // nodes.
            if (config.gridGroupRef >= 0)
            {
                _gridGroup = createdGridGroups[config.gridGroupRef];
            }
        }

        public ReadOnlyCollection<GridNodeData> GetAttractingGridNodes()
        {
            if (_gridGroup != null && _isActive)
                return _gridGroup.GridNodes;

            // Returns a new empty collection rather than null, so callers can iterate it without
            // checking.
            return new List<GridNodeData>().AsReadOnly();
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
