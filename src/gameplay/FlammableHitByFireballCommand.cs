
/*
 * Lights a flammable hit by a fireball through the injected LightUpFlammableCommand, and skips
 * flammables that are already lit.
 */
namespace fenlevio.gameplay
{
  public class FlammableHitByFireballCommand : BaseNoAllocCommand
  {
    [Inject]
    public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

    public void Execute(FireObjectiveFlammableData flammable)
    {
      if (!flammable.isLit)
        _gameplayNoAllocCommands.LightUpFlammableCommand.Execute(flammable);
    }
  }
}
