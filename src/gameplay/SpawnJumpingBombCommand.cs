/*
 * Spawns a jumping bomb power-up and appends FarFromSometimesFixedFilter to the base spawning
 * filters, which excludes bubbles next to sometimes-fixed ones unless they are sometimes-fixed
 * themselves.
 */
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class SpawnJumpingBombCommand: SpawnPowerUpCommand
  {
    protected override PowerUpData CreatePowerUpData()
    {
      return new JumpingBombPowerUpData().PowerUpData;
    }

    protected override List<BaseFilter<BubbleData>> GetSpawningFilters()
    {
      List<BaseFilter<BubbleData>> spawningFilters = base.GetSpawningFilters();

      spawningFilters.Add(new FarFromSometimesFixedFilter());

      return spawningFilters;
    }
  }
}
