/*
 * Small inventory edits applied through the user data model for the in-game wheel, the ad wheel
 * and lives.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
    public class CI_IngameWheelResetTransaction : BaseInventoryTransaction
    {
        public override void Execute(UserInventory inventory)
        {
        }
    }
    
    public class CI_IngameWheelSetNextSpinToFutureTransaction : BaseInventoryTransaction
    {
        public override void Execute(UserInventory inventory)
        {
        }
    }
    
    /// <summary>
    /// Sets the next spin time to the current moment in UTC.
    /// </summary>
    public class IngameWheelResetCooldownTransaction : BaseInventoryTransaction
    {
        public override void Execute(UserInventory inventory)
        {
            inventory.ingameWheelInventory.nextSpinTime = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Holds the cooldown in seconds; for example 3600 sets the next spin one hour from now,
    /// measured in UTC.
    /// </summary>
    public class IngameWheelSpinTransaction : BaseInventoryTransaction
    {
        private readonly int _blockNextSpinDuration;

        public IngameWheelSpinTransaction(int blockNextSpinDuration)
        {
            _blockNextSpinDuration = blockNextSpinDuration;
        }

        public override void Execute(UserInventory inventory)
        {
            var now = DateTime.UtcNow;
            inventory.ingameWheelInventory.nextSpinTime = now.AddSeconds(_blockNextSpinDuration);
        }
    }
    
    public class LifeVideoAdsDailyResetTransaction : BaseInventoryTransaction
    {
        public override void Execute(UserInventory inventory)
        {
            // Only the per-day count of lives gained from video ads is cleared.
            inventory.livesModel.livesFromVideoAdsToday = 0;
        }
    }
    
    public class SetAdWheelLastAutoOpenTimeTransaction : BaseInventoryTransaction
    {
        private readonly DateTime _time;

        public SetAdWheelLastAutoOpenTimeTransaction(DateTime time)
        {
            _time = time;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.adWheelInventory.lastAutoOpenTime = _time;
        }
    }
    
    public class UnlockExtendedLivesTransaction : BaseInventoryTransaction
    {
        private readonly LivesConfig _livesConfig;

        public UnlockExtendedLivesTransaction(LivesConfig livesConfig)
        {
            _livesConfig = livesConfig;
        }

        /// <summary>
        /// The flag is set before the max is read so the config receives the lives model with the
        /// unlock applied; lives are then set to that max, replacing the current count.
        /// </summary>
        public override void Execute(UserInventory inventory)
        {
            inventory.livesModel.hasBoughtExtendedLives = true;
            var maxLives = _livesConfig.GetLivesMax(inventory.livesModel);
            inventory.livesModel.lives = maxLives;
        }
    }
}
