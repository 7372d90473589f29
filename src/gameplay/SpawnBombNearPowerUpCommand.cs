using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class SpawnBombNearPowerUpCommand : SpawnPowerUpCommand
    {
        protected override PowerUpData CreatePowerUpData()
        {
            var bombPowerUpData = new BombPowerUpData();
            return bombPowerUpData.PowerUpData;
        }

        protected override List<BaseSpawnPowerUpFilter> GetSpawningFilters()
        {
            // Adds three rules to the base filters: not next to a power-up, a cap of one power-up
            // within two layers, and closeness to a power-up within two layers.
            List<BaseSpawnPowerUpFilter> filters = base.GetSpawningFilters();
            filters.Add(new NotAdjacentToPowerUpFilter());
            filters.Add(new CloseToMaxAmountOfPowerUpsFilter(maximumPowerUpAmount: 1, aroundLayers: 2));
            filters.Add(new CloseToPowerUpFilter(aroundLayers: 2));

            return filters;
        }
    }
}
