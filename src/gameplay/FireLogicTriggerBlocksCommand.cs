/*
 * Fires every active trigger block in the logic model whose trigger type matches the requested
 * one.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class FireLogicTriggerBlocksCommand : BaseNoAllocCommand
    {
        [Inject]
        protected LogicModel _logicModel;

        public void Execute(LogicTriggerType triggerType)
        {
            List<LogicTriggerBlock> triggerBlocks = _logicModel.triggers;
            int count = triggerBlocks.Count;
            // Matches are gathered into a separate list before any Trigger call, so a trigger that
            // changes activity or the model's list while running does not alter which blocks fire
            // in this pass.
            List<LogicTriggerBlock> targetTriggerBlocks = new List<LogicTriggerBlock>();
            for (int i = 0; i < count; i++)
            {
                LogicTriggerBlock triggerBlock = triggerBlocks[i];
                if (triggerBlock.IsActive && triggerBlock.TriggerType == triggerType)
                {
                    targetTriggerBlocks.Add(triggerBlock);
                }
            }
            for (int i = 0; i < targetTriggerBlocks.Count; i++)
            {
                targetTriggerBlocks[i].Trigger();
            }
        }
    }
}
