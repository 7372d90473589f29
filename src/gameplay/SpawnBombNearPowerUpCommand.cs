/*
 * Spawns a bomb power-up, using the base spawn filters plus three power-up filters: not adjacent
 * to one, a maximum amount of one, and closeness. The last two are checked within a grid distance
 * of 2.
 */
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class SpawnBombNearPowerUpCommand : SpawnPowerUpCommand
    {
        protected override PowerUpData CreatePowerUpData()
        {
            var bombPowerUpData = new BombPowerUpData();
            return bombPowerUpData.PowerUpData;
        }

        protected override List<BaseFilter<BubbleData>> GetSpawningFilters()
        {
            List<BaseFilter<BubbleData>> filters = base.GetSpawningFilters();
            filters.Add(new NotAdjacentToPowerUpFilter());
            filters.Add(new CloseToMaxAmountOfPowerUpsFilter(maxAmount: 1, gridDistanceToCheck: 2));
            filters.Add(new CloseToPowerUpFilter(gridDistanceToCheck: 2));

            return filters;
        }
    }
}
