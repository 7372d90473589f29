/*
 * Spawns a new piggy bank for the player when none exists, the player's furthest tier is past the
 * unlock point, server time is known, and at least the configured cooldown in hours has passed
 * since the last purchase. Spawning applies a CreateNewPiggyBankTransaction to the user progress
 * and then runs TrackPiggyBankActionCommand with Action.Start.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CheckForNewPiggyBankCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel = null;
        [Inject]
        protected IReachabilityService _reachabilityService = null;
        [Inject]
        protected IDateTimeService _dateTimeService = null;
        [Inject]
        protected ConfigService _configService = null;

        public void Execute()
        {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            IPiggyBankProgressReadonly piggyBankProgress = userProgress.GetPiggyBankProgress();
            PiggyBankConfig piggyBankConfig = _configService.GetConfig<PiggyBankConfig>();
            int pzlUnlockLevel = _configService.GetConfig<PiggyBankConfig>().unlockLevel;
            TierPath tierPath = userProgress.GetMaxTierPath();
            // Every city after city 1 counts as unlocked; in city 1 only levels from unlockLevel
            // on do. Example: with unlockLevel 5, city 1 level 4 is locked, while city 1 level 5
            // and city 2 level 1 are unlocked.
            bool isPiggyBankUnlocked = tierPath.City > 1 || (tierPath.City == 1 && tierPath.Level >= pzlUnlockLevel);

            if (!piggyBankProgress.HasPiggyBank())
            {
                // Without initialized server time the cooldown cannot be measured, so nothing
                // spawns until it is.
                if (isPiggyBankUnlocked && _dateTimeService.IsServerTimeInitialized())
                {
                    DateTime now = _dateTimeService.Now(DateTimeType.Server);
                    DateTime timeOfLastPurchase = piggyBankProgress.GetTimeOfLastPurchase();
                    int pzlCooldown = piggyBankConfig.piggyBankCooldown;

                    double hours = now.Subtract(timeOfLastPurchase).TotalHours;
                    // Example: last purchase at 10:00 and now 22:30 gives 12.5 hours, so a
                    // cooldown of 12 spawns a bank and a cooldown of 13 does not.
                    bool canSpawnPiggyBank = hours >= pzlCooldown;
                    if (canSpawnPiggyBank)
                    {
                        _userDataModel.ModifyProgress(new CreateNewPiggyBankTransaction());
                        _commandFactory.Get<TrackPiggyBankActionCommand>().Execute(TrackPiggyBankActionCommand.Action.Start);
                    }
                }
            }
        }
    }
}
