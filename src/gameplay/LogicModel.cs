/*
 * Holds the current level's logic blocks and lines in public lists shared through injection;
 * DisableLogicCommand reads logicLines and FireLogicTriggerBlocksCommand reads triggers.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class LogicModel : IInjectable
    {
        public List<GridGroupBlock> gridGroups = new List<GridGroupBlock>();
        public List<LogicNodeBlock> logicNodes = new List<LogicNodeBlock>();
        public List<CannonRuleOverwriteSwitchBlock> cannonRuleOverwriteSwitches = new List<CannonRuleOverwriteSwitchBlock>();
        public List<LogicTriggerBlock> triggers = new List<LogicTriggerBlock>();
        /// <summary>
        /// Lines listed here are the ones DisableLogicCommand disables; a line left out is
        /// unaffected by it.
        /// </summary>
        public List<LogicLine> logicLines = new List<LogicLine>();
        public List<PowerUpAttractorSwitchBlock> powerUpAttractorSwitches = new List<PowerUpAttractorSwitchBlock>();
        public List<HingeAttractorSwitchBlock> hingeAttractorSwitches = new List<HingeAttractorSwitchBlock>();
        public List<PixieAttractorSwitchBlock> pixieAttractorSwitches = new List<PixieAttractorSwitchBlock>();
        public List<PixieDetractorSwitchBlock> pixieDetractorSwitches = new List<PixieDetractorSwitchBlock>();
        public List<LitFireLogicBlock> litFireLogics = new List<LitFireLogicBlock>();
    }
}
