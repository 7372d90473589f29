/*
 * Writes the life-at-risk flag and the time it was marked in one step, using a time supplied by
 * the caller rather than one read from a clock.
 */
using System;

namespace fenlevio.application
{
    public class SetLifeAtRiskTransaction : BaseInventoryTransaction
    {
        private readonly bool _isAtRisk;
        private readonly DateTime _time;

        public SetLifeAtRiskTransaction(bool isAtRisk, DateTime time)
        {
            _isAtRisk = isAtRisk;
            _time = time;
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.livesModel.isAtRiskOfLosingLife = _isAtRisk;
            inventory.livesModel.timeLifeMarkedAtRisk = _time;
        }
    }
}
