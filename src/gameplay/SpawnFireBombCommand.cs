/*
 * Spawns a fire bomb power-up and appends two adjacency filters after the base spawning filters:
 * one for a sometimes-fixed neighbor of another color and one for any neighbor of another color.
 */
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class SpawnFireBombCommand : SpawnPowerUpCommand
  {
    protected override PowerUpData CreatePowerUpData()
    {
      return new FireBombPowerUpData().PowerUpData;
    }

    protected override List<BaseFilter<BubbleData>> GetSpawningFilters()
    {
      List<BaseFilter<BubbleData>> spawningFilters = base.GetSpawningFilters();

      spawningFilters.Add(new AdjacentToSometimesFixedOfOtherColorFilter());
      spawningFilters.Add(new AdjacentToOtherColorFilter());

      return spawningFilters;
    }
  }
}
