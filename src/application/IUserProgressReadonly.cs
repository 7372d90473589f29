using fenlevio.city;
using fenlevio.foundation;








namespace fenlevio.application
{
    /// <summary>
    /// Implementers must also supply the versioned-data conversion that
    /// IConvertibleToFormatVersionedData requires, not just these getters.
    /// </summary>
    public interface IUserProgressReadonly : IConvertibleToFormatVersionedData
    {
        /// <summary>
        /// Contains all information about the progress the player has made through SBS.
        /// </summary>
        IWorldProgressReadonly GetWorldProgress();

        TierPath GetMaxTierPath();

        TierPath GetMaxTierPathInCity(int cityIndex);

        /// <summary>
        /// Contains all information about the progress the player has made through the current world.
        /// </summary>
        ICityProgressReadonly GetCurrentCityProgress();

        /// <summary>
        /// Contains all information about the progress the player has made through the specified world.
        /// </summary>
        ICityProgressReadonly GetCityProgress(int cityIndex);

        /// <summary>
        /// Contains information about the progress of all tutorials.
        /// </summary>
        ITutorialProgressReadonly GetTutorialProgress();

        /// <summary>
        /// Contains information about the player's inventory.
        /// </summary>
        ISharedInventoryReadonly GetSharedInventory();

        /// <summary>
        /// Contains progress of timed events.
        /// </summary>
        ITimedEventsProgressReadonly GetTimedEventsProgress();

        ICustomizationProgressReadonly GetCustomizationProgress();

        /// <summary>
        /// Contains progress of time locked level.
        /// </summary>
        ITimeLockedLevelsProgressReadonly GetTimeLockedLevelsProgress();

        IPiggyBankProgressReadonly GetPiggyBankProgress();
        IDailyDealProgressReadonly GetDailyDealProgress();
        ICoffeeRushProgress GetCoffeeRushProgress();
        IQuestProgressReadonly GetQuestProgress();
        ICollectionsProgressReadonly GetCollectionsProgress();

        /// <summary>
        /// Features and tutorials are looked up by string, so a misspelt name compiles without
        /// error and is only noticed at runtime.
        /// </summary>
        bool IsFeatureUnlocked(string feature);
        bool IsTutorialCompleted(string tutorial);
        int GetPriorityInMerge();
        ICityRoundHistoryReadonly GetCityOneRoundHistory();
        
    }
}
