/*
 * Marks a flammable as lit, then runs the follow-up steps in a fixed order: visuals, sound, one
 * point of Fire objective progress, the room completion check, and recomputation of the
 * scroll-blocking fire. Finally, each lit-fire logic block checks its trigger.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class LightUpFlammableCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected LogicModel _logicModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public LightUpFlammableCommand() {}

        public void Execute(FireObjectiveFlammableData flammable)
        {
            // The flag is set before the later steps run, so the room completion check and the
            // scroll-blocking recomputation, which both read isLit, already see this flammable as
            // lit.
            flammable.isLit = true;
            _gameplayEngines.fireObjectiveEngine.ChangeFlammableLitStatus(flammable, true);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BUBBLE_LIT_TORCH, true);
            _gameplayNoAllocCommands.UpdateObjectiveCommand.Execute(ObjectiveType.Fire, 1);
            _gameplayNoAllocCommands.EvaluateRoomCompletionCommand.Execute();
            _gameplayNoAllocCommands.SetScrollBlockingLitFireCommand.Execute();

            var litFireLogics = _logicModel.litFireLogics;

            for (int i = 0; i < litFireLogics.Count; i++)
            {
                LitFireLogicBlock block = litFireLogics[i];
                block.CheckForTrigger();
            }
        }
    }
}
