/*
 * Lights a flammable hit by a fireball through LightUpFlammableCommand. A flammable that is
 * already lit is skipped, so repeated hits do not credit the objective again.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FlammableHitByFireCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public FlammableHitByFireCommand() {}

        public void Execute(FireObjectiveFlammableData flammable)
        {
            if (!flammable.isLit)
                _gameplayNoAllocCommands.LightUpFlammableCommand.Execute(flammable);
        }
    }
}
