/*
 * Stores the player's collections progress: per-slot collected flags, per-collection and per-set
 * claim state, and per-rarity counts of unclaimed collectables and duplicates. A
 * CollectionsProgress keeps each CollectionSetProgress by set id, and each of those holds a
 * SingleCollectionProgress per collection together with its own copy of the set's configuration.
 * Collected totals are derived from the missing counts and that stored configuration. Merge
 * chooses between local and remote progress, preferring whichever holds more collectables overall.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace fenlevio.application
{
    //extension methods
    public static class SerializableDataHelper
    {
        /// <summary>
        /// Unlike a plain lookup, this inserts the default into the dictionary on a miss, so later
        /// lookups return the same instance. The provider runs only when the key is absent.
        /// </summary>
        public static TValue GetWithDefault<TKey, TValue>(
            this Dictionary<TKey, TValue> dict,
            TKey key,
            Func<TValue> defaultValueProvider)
        {
            if(!dict.ContainsKey(key))
            {
                dict[key] = defaultValueProvider();
            }
            return dict[key];
        }

        /// <summary>
        /// Copies the object by writing it to memory with DataContractSerializer and reading it
        /// back. T must be serializable by that serializer, and the clone shares no references with
        /// the source.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
                serializer.WriteObject(ms, obj);
                ms.Position = 0;

                return (T) serializer.ReadObject(ms);
            }
        }
    }

    //Progress for each element
    [Serializable]
    public class SingleCollectionProgress : ISingleCollectionProgressReadonly
    {
        /// <summary>
        /// One flag per slot, where true means collected. It starts as null, so CountMissing and
        /// GetCollectables throw until a list is assigned.
        /// </summary>
        public List<bool>       collectables = null;
        public bool             isClaimed;

        public ImmutableList<bool> GetCollectables()
        {
            return collectables.ToImmutableList();
        }

        public bool IsClaimed()
        {
            return isClaimed;
        }

        public int CountMissing()
        {
            int count = 0;
            for(var i = 0; i < collectables.Count; i++)
            {
                if(!collectables[i])
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// A collection becomes claimable once every slot is collected, and only once, because
        /// claiming sets isClaimed.
        /// </summary>
        public bool CanClaim()
        {
            return CountMissing() == 0 && !IsClaimed();
        }
    }

    [Serializable]
    public class CollectionSetProgress : ICollectionSetProgressReadonly
    {
        public bool             isClaimed;
        /// <summary>
        /// Remembered so the UI can compare the current progress with what the player last saw.
        /// </summary>
        public int              lastSeenProgress    = 0;

        public int              daysPlayed          = 0;
        public DateTime         lastTimeProgressWasMade = DateTime.MinValue;

        //SET
        public CollectionSet    setConfig           = new CollectionSet(); //configuration from cdn

        //SET PROGRESS
        public List<SingleCollectionProgress> collections   = new List<SingleCollectionProgress>();

        /// <summary>
        /// Copies the entries into a new list typed to the read-only interface before freezing it,
        /// so callers get a snapshot of the list itself.
        /// </summary>
        public ImmutableList<ISingleCollectionProgressReadonly> GetCollections()
        {
            var result = new List<ISingleCollectionProgressReadonly>();
            foreach (var v in collections)
            {
                result.Add(v);
            }

            return result.ToImmutableList();
        }

        public CollectionSet GetConfig()
        {
            return setConfig;
        }

        public bool IsClaimed()
        {
            return isClaimed;
        }

        public int GetLastSeenProgress()
        {
            return lastSeenProgress;
        }

        public int CountMissing()
        {
            var count = 0;
            for(var i=0; i < collections.Count; i++)
            {
                count += collections[i].CountMissing();
            }
            return count;
        }

        /// <summary>
        /// The total comes from the stored setConfig, so the result is only right when that config
        /// matches the per-slot lists in collections.
        /// </summary>
        public int CountCollected()
        {
            return setConfig.CountTotal() - CountMissing();
        }

        /// <summary>
        /// The set is claimable when every collection has been claimed and the set itself has not.
        /// A set with no collections is therefore claimable as long as it is unclaimed.
        /// </summary>
        public bool CanClaim()
        {
            var claimedCount = 0;
            for(var i=0; i < collections.Count; i++)
            {
                if(collections[i].isClaimed)
                {
                    claimedCount++;
                }
            }
            return !isClaimed && claimedCount == collections.Count;
        }

        public int GetDaysPlayed()
        {
            return daysPlayed;
        }

        /// <summary>
        /// The threshold is midnight at the start of the day after the last progress. For example,
        /// if the last progress was on day 5 at 10:00, a call on day 5 at 23:00 adds nothing and a
        /// call on day 6 at 08:00 adds one. The initial MinValue makes the first call count, and
        /// the timestamp is updated on every call.
        /// </summary>
        public void UpdateDaysPlayed(DateTime now)
        {
            //DaysPlayed is increased whenever the last time the progress was made (by opening a duplicates)
            //was on a previous day. thus computing the next day when a reset happened
            //and comparing this one to 'now' to see if we have a new day, increase our counter and update last
            //time progress was made.
            DateTime resetTime = lastTimeProgressWasMade.Date.AddDays(1);
            if(now > resetTime)
            {
                daysPlayed++;
            }
            lastTimeProgressWasMade = now;
        }
    }

    [Serializable]
    public class CollectionsProgress : ICollectionsProgressReadonly
    {
        public bool                                          hasSeenFirstInfoAutoOpen;
        public DateTime                                      lastSeenDialog       = DateTime.MinValue;
        public Dictionary<string, CollectionSetProgress>     sets                 = new Dictionary<string, CollectionSetProgress>();
        /// <summary>
        /// Keys are rarity enum names, and values are counts not yet placed into a set.
        /// </summary>
        public Dictionary<string, int>                       unclaimed            = new Dictionary<string, int>(); //rarity, amount
        public Dictionary<string, int>                       duplicates           = new Dictionary<string, int>(); //rarity, amount


        /// <summary>
        /// If exactly one side has sets, that side wins outright. Otherwise the side with the
        /// larger collectable sum wins, and ties, including both sides being empty, keep local. The
        /// returned object is one of the inputs, not a combination of the two.
        /// </summary>
        public static CollectionsProgress Merge(CollectionsProgress localProgress, CollectionsProgress remoteProgress)
        {
            //handle one of them being empty
            var localHasSets = localProgress.sets.Count > 0;
            var remoteHasSets = remoteProgress.sets.Count > 0;

            if(localHasSets && !remoteHasSets)
            {
                return localProgress;
            }
            if(!localHasSets && remoteHasSets)
            {
                return remoteProgress;
            }

            //otherwise favour the one with more collectables

            var localSum = GetAmountOfAllCollectables(localProgress);
            var remoteSum = GetAmountOfAllCollectables(remoteProgress);

            bool shouldUseLocal = localSum >= remoteSum;
            return shouldUseLocal? localProgress : remoteProgress;
        }

        /// <summary>
        /// Sums collected slots across all sets plus every unclaimed and duplicate count, so each
        /// collectable the player owns counts once wherever it is held.
        /// </summary>
        static int GetAmountOfAllCollectables(CollectionsProgress progress)
        {
            var sum = 0;
            foreach(var kv in progress.sets)
            {
                var setProgress = kv.Value;
                sum += setProgress.CountCollected();
            }
            sum += progress.CountAmountOfUnclaimedCollectables();
            sum += progress.CountAmountOfDuplicates();

            return sum;
        }

        public ICollectionSetProgressReadonly GetProgressForCollectionSetId(string id)
        {
            return GetWritableProgressForCollectionSetId(id);
        }

        /// <summary>
        /// Returns the stored object itself, so changes made through it change this progress.
        /// Returns null for an unknown set id.
        /// </summary>
        public CollectionSetProgress GetWritableProgressForCollectionSetId(string id)
        {
            CollectionSetProgress result = null;
            sets.TryGetValue(id, out result);
            return result;
        }

        // this is kinda hacky, yay for immutability and serialization 
        // - it'd be much easier to implement the behaviour in the "modification" classes instead
        public SingleCollectionProgress GetWritableSingleCollectionProgress(string setId, int collectionSetIndex)
        {
            // Returns the live list entry, or null when the set is missing or the index is not
            // below the collection count.
            var progress = GetWritableProgressForCollectionSetId(setId);
            if (progress != null)
            {
                var collections = progress.collections;
                if (collectionSetIndex < collections.Count)
                {
                    SingleCollectionProgress result = collections[collectionSetIndex]; //reference type, no copy to worry about
                    return result;
                }
            }
            return null;
        }

        public ISingleCollectionProgressReadonly GetSingleCollectionProgress(string setId, int collectionSetIndex)
        {
            return GetWritableSingleCollectionProgress(setId, collectionSetIndex);
        }

        public bool HasSeenFirstInfoAutoOpen()
        {
            return hasSeenFirstInfoAutoOpen;
        }

        public DateTime GetLastSeenDialog()
        {
            return lastSeenDialog;
        }

        /// <summary>
        /// True while at least one set is registered and at least one registered set is still
        /// unclaimed.
        /// </summary>
        public bool IsCollectingCollectables()
        {
            return HasCollectionSets() && !IsComplete();
        }

        public ImmutableDictionary<string, int> GetUnclaimedCollectibles()
        {
            return unclaimed.ToImmutableDictionary();
        }

        public ImmutableDictionary<string, int> GetDuplicates()
        {
            return duplicates.ToImmutableDictionary();
        }

        /// <summary>
        /// A set stays active until the set itself is claimed, even after all its slots are
        /// collected.
        /// </summary>
        public List<string> GetActiveSets()
        {
            List<string> activeSets = new List<string>();
            foreach(var kv in sets)
            {
                var setProgress = kv.Value;
                if (setProgress != null && !setProgress.IsClaimed())
                {
                    activeSets.Add(kv.Key);
                }
            }
            return activeSets;
        }

        /// <summary>
        /// Requires at least one registered set, so a user with no sets is neither complete nor
        /// collecting.
        /// </summary>
        public bool IsComplete()
        {
            var activeSets = GetActiveSets();
            return HasCollectionSets() && activeSets.Count == 0;
        }

        public bool HasCollectionSets()
        {
            return sets.Count > 0;
        }

        int CountAmounts(Dictionary<string, int> amounts)
        {
            var sum = 0;
            foreach(var kv in amounts)
            {
                sum += kv.Value;
            }
            return sum;
        }

        public int CountAmountOfUnclaimedCollectables()
        {
            return CountAmounts(unclaimed);
        }

        public int CountAmountOfDuplicates()
        {
            return CountAmounts(duplicates);
        }

        /// <summary>
        /// Looks up the rarity's enum name and returns 0 when there is no entry.
        /// </summary>
        public int CountDuplicatesOfRarity(CollectionsRarity rarity)
        {
            var rarityKey = rarity.ToString();
            if (duplicates.ContainsKey(rarityKey))
            {
                return duplicates[rarityKey];
            }
            else return 0;
        }
    }
}
