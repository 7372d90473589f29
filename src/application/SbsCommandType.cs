/*
 * Command types numbered explicitly from None = 0 to UnlockExtendedLives = 26. Because every
 * member has an explicit value, reordering the members does not change their numbers.
 */
namespace fenlevio.application
{
	public enum SbsCommandType
	{
		None = 0,
		AddMessage = 1,
		AddCoins = 2,
		SetLives = 3,
		AddLives = 4,
		UnlockLevel = 5,
		ResetPlayer = 6,
		AddResource = 7,
		TriggerRateScreen = 8,
		SetCitiesUnlocked = 9,
		AddBoosts = 10,
		AddUnlimitedLivesMinutes = 11,
		UnlockHat = 12,
		ResetTimedEventProgress = 13,
		OverrideFeatureFlag = 14,
		UnlockAllCitiesAndLevels = 15,
		AddResourcePackForTesting = 16,
		SetDailyBonusDay = 17,
		ResetDailyBonusClaimTime = 18,
		AddCoinWheelSpinTicket = 19,
		AddMinutesToCoffeeRush = 20,
		SetBeatenLevelsOfCoffeeRush = 21,
        AddExtraShotPackages = 22,
        AddQuestCollectibles = 23,
        AddUnclaimedCollectable = 24,
        AddCollectableToSet = 25,
        UnlockExtendedLives = 26
    }
}
