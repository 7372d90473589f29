/*
 * Holds a player's saved progress as one serializable aggregate of world, per-city, tutorial,
 * inventory and feature-specific progress objects. The readonly getters return the same instances
 * that the public fields hold, and city entries are created on first lookup. Saving turns the
 * whole object into JSON tagged with FormatVersion.NUMBER. Loading rejects newer tags,
 * deserializes, and then runs the migration chain from the stored version. Merge returns whichever
 * copy has the higher priorityInMerge; on a tie it builds a new object by merging each part with
 * that part's own Merge. WorldProgress holds the city counters and merges them by taking maxima.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.LitJSON;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    [Serializable]
    public class UserProgress : IUserProgressReadonly, IConvertibleToFormatVersionedData
    {
        public WorldProgress worldProgress = new WorldProgress();
        /// <summary>
        /// Keys are city indices produced by int.ToString() in GetCityProgressWritable, so city 3
        /// is stored under "3".
        /// </summary>
        public Dictionary<string, CityProgress> cityProgresses = new Dictionary<string, CityProgress>(StringComparer.Ordinal);
        public TutorialsProgress tutorialsProgress = new TutorialsProgress();
        public SharedInventory sharedInventory = new SharedInventory();
        public CustomizationProgress customizationProgress = new CustomizationProgress();
        public TimedEventsProgress timedEventsProgress = new TimedEventsProgress();
        public TimeLockedLevelsProgress timeLockedLevelsProgress = new TimeLockedLevelsProgress();
        public PiggyBankProgress piggyBankProgress = new PiggyBankProgress();
        public DailyDealProgress dailyDealProgress = new DailyDealProgress();
        public CoffeeRushProgress coffeeRushProgress = new CoffeeRushProgress();
        public QuestProgress questProgress = new QuestProgress();
        public CollectionsProgress collectionsProgress = new CollectionsProgress();
        public CityRoundHistory cityOneRoundHistory = new CityRoundHistory();


	/// <summary>
	/// Merge compares this value: the strictly higher side is returned whole. On a tie the parts
	/// are merged, and the result keeps the shared value.
	/// </summary>
	public int priorityInMerge;

        private static class FormatVersion
        {
            /// <summary>
            /// Written into every saved blob. Loading throws for data tagged above this number and
            /// passes the stored tag to ApplyMigrations. Nothing checks that the migration chain
            /// actually ends at this number.
            /// </summary>
            public const int NUMBER = 10;
        }

        public UserProgress()
        {		
        }

        #region IUserProgressReadonly

        public IWorldProgressReadonly GetWorldProgress()
        {
	        return worldProgress;
        }

        /// <summary>
        /// Walks down from citiesUnlocked toward city 1 until a city gives a valid path. With
        /// citiesUnlocked = 3: city 3 is tried, then 2 if invalid, then 1. City 1's result is
        /// returned even if it is invalid. Each probed city gets an entry in cityProgresses as a
        /// side effect.
        /// </summary>
        public TierPath GetMaxTierPath()
        {
            int cityIndex = worldProgress.citiesUnlocked;
            TierPath r = GetMaxTierPathInCity(cityIndex);
            for (; !r.IsValid() && cityIndex > 1; cityIndex--, r = GetMaxTierPathInCity(cityIndex)) ;
            return r;
        }

        /// <summary>
        /// Scans levels from the city's max level count down to 1, with the node path's second
        /// coordinate fixed at 1. The first level that has progress gives the path and its highest
        /// beaten tier. If no level has progress, a default TierPath is returned.
        /// </summary>
        public TierPath GetMaxTierPathInCity(int cityIndex)
        {
            ICityProgressReadonly cp = GetCityProgress(cityIndex);
            int maxLvlCount = cp.GetMaxLevelCount();
            TierPath res = new TierPath();
            for (int level = maxLvlCount; level >= 1; --level)
            {
                NodePath np = new NodePath(cityIndex, 1, level);
                ILevelProgressReadonly lp = cp.GetLevelProgress(np);
                if (lp != null) {
                    res = new TierPath (np, lp.GetHighestBeatenTier ());
                    break;
                }
            }
            return res;
        }

        public ICityProgressReadonly GetCurrentCityProgress()
        {
            return GetCityProgress(worldProgress.currentCity);
        }

        /// <summary>
        /// Goes through the writable getter, so even a read of an unseen index inserts an empty
        /// CityProgress, which is then serialized and merged like any other entry.
        /// </summary>
        public ICityProgressReadonly GetCityProgress(int cityIndex)
        {
            return GetCityProgressWritable(cityIndex);
        }

        public ITutorialProgressReadonly GetTutorialProgress ()
        {
            return tutorialsProgress;
        }

        public ISharedInventoryReadonly GetSharedInventory()
        {
            return sharedInventory;
        }

        public ITimedEventsProgressReadonly GetTimedEventsProgress()
        {
            return timedEventsProgress;
        }

        public ICustomizationProgressReadonly GetCustomizationProgress()
        {
            return customizationProgress;
        }

        public ITimeLockedLevelsProgressReadonly GetTimeLockedLevelsProgress()
        {
            return timeLockedLevelsProgress;
        }

        public ICityRoundHistoryReadonly GetCityOneRoundHistory()
        {
            return cityOneRoundHistory;
        }

        public IPiggyBankProgressReadonly GetPiggyBankProgress()
        {
            return piggyBankProgress;
        }
        
        public IDailyDealProgressReadonly GetDailyDealProgress()
        {
	        return dailyDealProgress;
        }
        
        public ICoffeeRushProgress GetCoffeeRushProgress()
        {
	        return coffeeRushProgress;
        }

        public IQuestProgressReadonly GetQuestProgress()
        {
            return questProgress;	
        }
        
        public ICollectionsProgressReadonly GetCollectionsProgress()
        {
	        return collectionsProgress;
        }

        public bool IsFeatureUnlocked(string feature)
        {
            return tutorialsProgress.featuresUnlocked.Contains(feature);
        }

        public bool IsTutorialCompleted(string tutorial)
        {
            return tutorialsProgress.tutorialsCompleted.Contains (tutorial);
        }

        #endregion

	    public int GetPriorityInMerge()
        {
		    return priorityInMerge;
	    }
	    
        public void UnlockFeature(string feature)
        {
            // The Contains check keeps each feature from being added twice when unlock is
            // requested repeatedly.
            if (!tutorialsProgress.featuresUnlocked.Contains(feature))
            {
                tutorialsProgress.featuresUnlocked.Add(feature);
            }
        }

        public void CompleteTutorial(string tutorial)
        {
            if (!tutorialsProgress.tutorialsCompleted.Contains(tutorial))
            {
                tutorialsProgress.tutorialsCompleted.Add(tutorial);
            }
        }

        public CityProgress GetCurrentCityProgressWritable()
        {
            return GetCityProgressWritable(worldProgress.currentCity);
        }

        /// <summary>
        /// Routes by nodePath.city, creating that city's entry first if it is absent.
        /// </summary>
        public void SetLevelProgress(NodePath nodePath, LevelProgress levelProgress)
        {
            GetCityProgressWritable(nodePath.city).SetLevelProgress(nodePath, levelProgress);
        }

        /// <summary>
        /// Creates entries lazily: the first call for index 4 stores a new CityProgress under "4".
        /// Later calls return that same instance, so changes made through it persist in this
        /// object.
        /// </summary>
        public CityProgress GetCityProgressWritable(int cityIndex)
        {
            var cityIndexString = cityIndex.ToString();
            if (!cityProgresses.ContainsKey(cityIndexString))
            {
                cityProgresses[cityIndexString] = new CityProgress();
            }
            return cityProgresses[cityIndexString];
        }

        public IFormatVersionedData ToFormatVersionedData()
        {
            // LitJSON serializes the whole object, including every public field.
            var data = JsonMapper.ToJson(this);
            return new FormatVersionedData(data, FormatVersion.NUMBER);
        }

        /// <summary>
        /// Lets callers detect newer data before calling FromFormatVersionedData, which throws for
        /// the same condition.
        /// </summary>
        public static bool IsFormatVersionedDataNewerThanSupported(IFormatVersionedData sbsData)
        {
            return sbsData.FormatVersion > FormatVersion.NUMBER;
        }

        public static UserProgress FromFormatVersionedData(IFormatVersionedData formatVersionedData)
        {
            if (formatVersionedData == null)
                throw new UnityException("formatVersionedData was null");
            if ( formatVersionedData.Data == null )
                throw new UnityException("formatVersionedData.Data was null");
            if ( formatVersionedData.FormatVersion > FormatVersion.NUMBER )
                throw new UnityException("FormatVersion of foreign UserProgress was higher.");

            // Deserialization happens before migration, so old data must still map onto the
            // current field layout well enough for JsonMapper to produce an object.
            var userProgress = JsonMapper.ToObject<UserProgress>(formatVersionedData.Data);
            if ( userProgress == null )
                throw new UnityException ("Could not load user progress");

            // Receives the stored version. Data already at the current version changes only if a
            // listed migration has that FromFormatVersion.
            UserProgress.ApplyMigrations(formatVersionedData.FormatVersion, userProgress);

            return userProgress;
        }

        public static void ApplyMigrations(int dataFormatVersion, UserProgress data)
        {
            // Order matters because the list is walked once, and a migration runs only if its
            // FromFormatVersion equals the version reached so far. Data at 7 with A (7→8) listed
            // before B (8→9) runs both. If B is listed first, B is skipped and the data ends at 8.
            List<BaseMigration<UserProgress>> migrations = new List<BaseMigration<UserProgress>>() {
                new MigrateProgressForNewSanFrancisco(),
                new MigrateProgressForSFFactoriesAndCitiesUnlocked(),
                new MigrateGameFeaturesToTutorials(),
                new MigrateNextCityUnlockedTooEarlyForVeniceOrDehli(),
                new MigrateNextCityNotUnlockedForVeniceOrDehli(),
                new MigrateFixSplitMiamiUnlockNextCity(),
		        new MigrateTimedEventFeatureUnlockFlag(),
		        new MigrateAdWheelTutorialProgress(),
		        new MigrateEmptyQuestProgressJackpotId()
            };

            int targetDataFormatVersion = dataFormatVersion;
            foreach(var migration in migrations)
            {
                if(migration.FromFormatVersion == targetDataFormatVersion)
                {
                    migration.Execute(data);
                    targetDataFormatVersion = migration.ToFormatVersion;
                }
            }
        }
	    
        /// <summary>
        /// The returned object may be one of the inputs itself rather than a copy. For example,
        /// with priorities 2 and 1, localProgress is returned and the remote data is dropped
        /// entirely. Only equal priorities lead to combining.
        /// </summary>
        public static UserProgress Merge(UserProgress localProgress, UserProgress remoteProgress)
	    {
		    // choose local if prior in merging
		    if (localProgress.priorityInMerge > remoteProgress.priorityInMerge)
		    {
			    return localProgress;
		    }
		    if (localProgress.priorityInMerge < remoteProgress.priorityInMerge)
		    {
			    return remoteProgress;
		    }

            UserProgress result = new UserProgress();
            // Both priorities are equal here, so copying local's value keeps the tie for later
            // merges.
            result.priorityInMerge = localProgress.priorityInMerge;

            result.worldProgress = WorldProgress.Merge(localProgress.worldProgress, remoteProgress.worldProgress);

            result.tutorialsProgress = TutorialsProgress.Merge(
                localProgress.tutorialsProgress, remoteProgress.tutorialsProgress);

            // Passes CityProgress.Merge as the combiner for city entries keyed by the same index
            // string.
            result.cityProgresses = CollectionsMergeHelper.MergeWithoutConflictHandling<string, CityProgress>(
			    localProgress.cityProgresses, remoteProgress.cityProgresses, CityProgress.Merge);

		    result.customizationProgress = CustomizationProgress.Merge(localProgress.customizationProgress,
			    remoteProgress.customizationProgress);
		    
		    result.timedEventsProgress = TimedEventsProgress.Merge(localProgress.timedEventsProgress,
			    remoteProgress.timedEventsProgress);

            result.timeLockedLevelsProgress = TimeLockedLevelsProgress.Merge (
                localProgress.timeLockedLevelsProgress, remoteProgress.timeLockedLevelsProgress);

		    result.sharedInventory = SharedInventory.Merge(localProgress.sharedInventory,
			    remoteProgress.sharedInventory);
		    
            result.cityOneRoundHistory = CityRoundHistory.Merge(localProgress.cityOneRoundHistory, remoteProgress.cityOneRoundHistory);

		    result.piggyBankProgress = PiggyBankProgress.Merge(localProgress.piggyBankProgress, remoteProgress.piggyBankProgress);
		    result.dailyDealProgress = DailyDealProgress.Merge(localProgress.dailyDealProgress, remoteProgress.dailyDealProgress);
		    result.coffeeRushProgress = CoffeeRushProgress.Merge(localProgress.coffeeRushProgress, remoteProgress.coffeeRushProgress);
		    result.questProgress = QuestProgress.Merge(localProgress.questProgress, remoteProgress.questProgress);
            result.collectionsProgress = CollectionsProgress.Merge(localProgress.collectionsProgress, remoteProgress.collectionsProgress);

            return result;
        }

        /// <summary>
        /// Only timed-event entries are pruned, in place on the given progress. The verified server
        /// time is passed through unchanged.
        /// </summary>
        public static void PruneOldProgressEntries(DateTime verifiedServerTime, UserProgress progress)
        {
            TimedEventsProgress.PruneOldProgressEntries(verifiedServerTime, progress.timedEventsProgress);
        }

        /// <summary>
        /// Calls to this method are removed at compile time unless the SPIRIT_BUBBLES_CI symbol is
        /// defined.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_DumpDebugInfo ()
        {
		    string debugOutput = string.Empty;
		    debugOutput += "Cities open:" + worldProgress.citiesUnlocked + "\n";
		    debugOutput += "Current city:" + worldProgress.currentCity + "\n";
		    foreach ( KeyValuePair<string, CityProgress> pair in cityProgresses)
		    {
			    debugOutput += "City: " + pair.Key + " : ";
			    debugOutput += pair.Value.ToString ();
		    }
        }
    }

    [Serializable]
    public class WorldProgress: IWorldProgressReadonly
    {
        /// <summary>
        /// New progress starts in city 1 with exactly one city unlocked.
        /// </summary>
        public int currentCity = 1;
        public int citiesUnlocked = 1;
        public int highestSeenCity;
        public int mainBranchLevelsCountInHighestSeenCity;

		public WorldProgress()
        {}

        /// <summary>
        /// citiesUnlocked and currentCity take their maxima independently. With local (current 2,
        /// unlocked 3) and remote (current 3, unlocked 2), the result is current 3, unlocked 3.
        /// </summary>
        public static WorldProgress Merge(WorldProgress localProgress, WorldProgress remoteProgress)
        {
	    var result = new WorldProgress();

            result.citiesUnlocked = Mathf.Max(localProgress.citiesUnlocked, remoteProgress.citiesUnlocked);
            result.currentCity = Mathf.Max(localProgress.currentCity, remoteProgress.currentCity);
            // The highest-seen city and its level count are both taken from the same side so the
            // pair stays consistent. On a tie, local wins.
            var highest = localProgress.highestSeenCity >= remoteProgress.highestSeenCity ? localProgress : remoteProgress;
            result.highestSeenCity = highest.highestSeenCity;
            result.mainBranchLevelsCountInHighestSeenCity = highest.mainBranchLevelsCountInHighestSeenCity;

            return result;
        }

        #region IWorldProgressReadonly implementation

        public int GetHighestSeenCity()
        {
            return highestSeenCity;
        }

        public int GetMainBranchLevelsCountInHighestSeenCity()
        {
            return mainBranchLevelsCountInHighestSeenCity;
        }

        public int GetCurrentCity()
        {
            return currentCity;
        }

        public int GetCitiesUnlocked()
        {
            return citiesUnlocked;
        }

        #endregion
    }
}
