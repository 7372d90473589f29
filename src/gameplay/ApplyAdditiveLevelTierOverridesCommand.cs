/*
 * Adds a level tier's extra moves to the configured shot count, and logs a debug breadcrumb only
 * when the added amount is nonzero.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class ApplyAdditiveLevelTierOverridesCommand : BaseCommand
    {
        public void Execute(LevelConfigProperties config, AdditiveLevelTierOverrides add)
        {
            config.numberOfShots += add.addMoves;

            if (add.addMoves != 0)
            {
                SBDebug.AddBreadcrumb("Applying additive level tier overrides (moves)");
            }
        }
    }
}
