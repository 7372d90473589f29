/*
 * Holds the collections feature's configuration: sets of collections, per-rarity drop chances,
 * consolation prizes and duplicate conversion amounts. The sets are kept by id in a dictionary,
 * and a separate id list gives their order. Each collection stores its collectables as a string
 * with one rarity code per character, which GetRarity parses on demand. GetRandomDropRarity turns
 * the drop chances into a weighted roll. CollectionsConfigHelper converts between rarities and
 * reward item types and gives the rarity a duplicate upgrades to.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using UnityEngine;

namespace fenlevio.application
{
    /// <summary>
    /// One collection inside a set. The length of collectables is the number of slots, and the
    /// character at each index is that slot's rarity code.
    /// </summary>
    [Serializable]
    public class Collection
    {
        public string collectables;
        public List<RewardItemConfig> rewards;

        /// <summary>
        /// Parses the one-character substring at index into a CollectionsRarity. For example, with
        /// collectables "CCRE" and index 2 it parses "R". An index past the end logs a warning and
        /// falls back to C rather than throwing. A negative index is not guarded here.
        /// </summary>
        public CollectionsRarity GetRarity(int index)
        {
            if (index >= collectables.Length)
            {
                SBDebug.LogWarning("Collection.GetRarity: Out of Bounds");
            }
            var rarity = index >= collectables.Length
                ? CollectionsRarity.C
                : EnumUtils.GetEnum<CollectionsRarity>(collectables.Substring(index, 1));
            return rarity;
        }
    }

    [Serializable]
    public class CollectionSet
    {
        public string          id;
        public string          unlockedBySetId; //This set will be automatically unlocked after the set with this id is completed. Empty string if already unlocked on start.
        public List<Collection> collections;
        public List<RewardItemConfig> rewards;

        /// <summary>
        /// A set with no predecessor id is available from the start. Otherwise it becomes
        /// unlockable only after the named set is completed.
        /// </summary>
        public bool IsUnlockedByDefault()
        {
            return string.IsNullOrEmpty(unlockedBySetId);
        }

        /// <summary>
        /// Multiplies the collection count by the first collection's slot count. The result equals
        /// the real slot total only when every collection has as many collectables as the first
        /// one, and it throws when collections is empty.
        /// </summary>
        public int CountTotal()
        {
            return collections.Count * collections[0].collectables.Length;
        }
    }

    [Serializable]
    public class CollectionsConfig : IConfig
    {
        /// <summary>
        /// The level the user's progress must reach before any set is registered by
        /// UnlockNextCollectionSetsCommand.
        /// </summary>
        public int                              unlockLevel                = 24;

        /// <summary>
        /// Caps how many unclaimed sets can be in progress at once. UnlockNextCollectionSetsCommand
        /// only fills the gap between this value and the current active count.
        /// </summary>
        public int                              maximumNumberOfSetsActive        = 3; //when a set is complete or not, when more are activated, they are ignored.
        public int                              amountOfUnclaimedForAutoOpen     = 10;

        public List<RewardItemConfig>           initialRewards           = new List<RewardItemConfig>();
        /// <summary>
        /// Relative weights keyed by the rarity enum's name, such as "C". They don't need to sum to
        /// 1 because GetRandomDropRarity rolls against their total.
        /// </summary>
        public Dictionary<string, float>        dropChancePerRarity      = new Dictionary<string, float>();
        public Dictionary<string, RewardItemConfig>        consolationPrizePerRarity = new Dictionary<string, RewardItemConfig>();

        /// <summary>
        /// Keyed by set id. setsOrder lists the same ids and fixes the order used for lookup by
        /// index and for unlocking.
        /// </summary>
        public Dictionary<string, CollectionSet> sets      = new Dictionary<string, CollectionSet>();
        public List<string>                      setsOrder = new List<string>();

        /// <summary>
        /// Used for every rarity except L, which uses duplicatesConvertAmountForLegendary. Both
        /// values are chosen through GetDuplicatesConvertAmount.
        /// </summary>
        public int duplicatesConvertAmount             = 5;
        public int duplicatesConvertAmountForLegendary = 1;

        public int duplicateRewardAmount = 1;

        /// <summary>
        /// Returns the reward list of one collection in a set. It returns null with a warning when
        /// the set is unknown or the index is not below the collection count.
        /// </summary>
        public List<RewardItemConfig> GetRewardsForCollection(string setId, int collectionSetIndex)
        {
            var collections = GetCollectionSet(setId);
            if(collections != null && collections.collections.Count > collectionSetIndex)
            {
                return collections.collections[collectionSetIndex].rewards;
            }
            SBDebug.LogWarning($"No rewards defined or bad setId/collectionSetIndex for: {setId}.{collectionSetIndex}");
            return null;
        }

        /// <summary>
        /// On a hit, writes the dictionary key into the stored set's id, so callers always see an
        /// id that matches the key. Returns null when the id is not configured.
        /// </summary>
        public CollectionSet GetCollectionSet(string id)
        {
            CollectionSet result = null;
            if (sets.TryGetValue(id, out result))
            {
                result.id = id;
            }
            return result;
        }

        /// <summary>
        /// Maps a position in setsOrder to its set. It returns null for an out-of-range index or an
        /// id with no entry in sets.
        /// </summary>
        public CollectionSet GetCollectionSetAtIndex(int index)
        {
            CollectionSet result = null;
            if (index >= 0 && index < setsOrder.Count)
            {
                string key = setsOrder[index];
                sets.TryGetValue(key, out result);
            }
            return result;
        }

        /// <summary>
        /// On a missing key, TryGetValue overwrites result with the type's default, so a rarity
        /// with no configured prize yields that default.
        /// </summary>
        public RewardItemConfig GetConsolationPrizeForRarity(CollectionsRarity rarity)
        {
            RewardItemConfig result = new RewardItemConfig();
            consolationPrizePerRarity.TryGetValue(rarity.ToString(), out result);
            return result;
        }

        /// <summary>
        /// Unconfigured rarities get a chance of 0.
        /// </summary>
        public float GetDropChance(CollectionsRarity rarity)
        {
            float result = 0f;
            dropChancePerRarity.TryGetValue(rarity.ToString(), out result);
            return result;
        }

        /// <summary>
        /// Resolves a slot path to its set, then its collection, then the character for the slot.
        /// An out-of-range collection index returns C with a warning, while an out-of-range slot is
        /// handled by Collection.GetRarity.
        /// </summary>
        public CollectionsRarity GetRarity(CollectableSlotPath path)
        {
            var set = GetCollectionSet(path.setId);
            if (path.collectionIndex < set.collections.Count)
            {
                Collection collection = set.collections[path.collectionIndex];
                return collection.GetRarity(path.collectableIndex);
            }
            SBDebug.LogWarning("GetRarity: Out of bounds path.CollectionSetIndex");
            return CollectionsRarity.C;
        }

        public ImmutableList<string> GetSetsOrder()
        {
            return setsOrder.ToImmutableList();
        }

        /// <summary>
        /// Weights below atLeast are zeroed using the enum's declared order, and the rest are
        /// stacked into cumulative end points. For example, with C=60, R=30, E=8, L=2 and atLeast
        /// R, the ends are 0, 30, 38 and 40, so a roll of 35 yields E. Each rarity that is not
        /// excluded must have a key in dropChancePerRarity, or the indexer throws.
        /// </summary>
        public CollectionsRarity GetRandomDropRarity(CollectionsRarity atLeast = CollectionsRarity.C)
        {
            float common    = atLeast <= CollectionsRarity.C ? dropChancePerRarity[CollectionsRarity.C.ToString()] : 0;
            float rare      = atLeast <= CollectionsRarity.R ? dropChancePerRarity[CollectionsRarity.R.ToString()] : 0;
            float epic      = atLeast <= CollectionsRarity.E ? dropChancePerRarity[CollectionsRarity.E.ToString()] : 0;

            float legendary = atLeast <= CollectionsRarity.L ? dropChancePerRarity[CollectionsRarity.L.ToString()] : 0;

            var boundries =  new
            {
                commonEnd    = common,
                rareEnd      = common + rare,
                epicEnd      = common + rare + epic,
                legendaryEnd = common + rare + epic + legendary
            };

            // Unity's float Range can return the upper bound itself. A roll equal to legendaryEnd
            // passes all three checks and yields L.
            float roll = UnityEngine.Random.Range(0f,boundries.legendaryEnd);

            if (roll < boundries.commonEnd)
            {
                return CollectionsRarity.C;
            }
            
            if (roll < boundries.rareEnd)
            {
                return CollectionsRarity.R;
            }

            if (roll < boundries.epicEnd)
            {
                return CollectionsRarity.E;
            }
            
            // else L
            return CollectionsRarity.L;
        }

        public int GetDuplicatesConvertAmount(CollectionsRarity rarity)
        {
            bool isLegendary = rarity == CollectionsRarity.L;
            return isLegendary ? duplicatesConvertAmountForLegendary : duplicatesConvertAmount;
        }
    }

    public static class CollectionsConfigHelper
    {
        public static RewardItemType GetRewardItemType(this CollectionsRarity rarity)
        {
            switch (rarity)
            {
                case CollectionsRarity.C:
                    return RewardItemType.CollectableCommon;
                
                case CollectionsRarity.R:
                    return RewardItemType.CollectableRare;
                
                case CollectionsRarity.L:
                    return RewardItemType.CollectableLegendary;
                
                case CollectionsRarity.E:
                    return RewardItemType.CollectableEpic;

                default:
                    SBDebug.LogError("Cant get collections rarity from reward type", rarity.ToString());
                    return RewardItemType.CollectableCommon;
            }
        }

        /// <summary>
        /// Exact and "at least" reward types both map to their base rarity. Any other type falls
        /// back to C without logging.
        /// </summary>
        public static CollectionsRarity GetCollectionsRarity(this RewardItemType type)
        {
            switch (type)
            {
                case RewardItemType.CollectableCommon: 
                case RewardItemType.CollectableAtLeastCommon: 
                    return CollectionsRarity.C;
                
                case RewardItemType.CollectableRare:
                case RewardItemType.CollectableAtLeastRare:
                    return CollectionsRarity.R;
                
                case RewardItemType.CollectableLegendary: 
                case RewardItemType.CollectableAtLeastLegendary:
                    return CollectionsRarity.L;
                
                case RewardItemType.CollectableEpic:
                case RewardItemType.CollectableAtLeastEpic:
                    return CollectionsRarity.E;
                
                default:
                    return CollectionsRarity.C;
            }
        }

        /// <summary>
        /// A duplicate upgrades one tier, in the order C to R to E to L. L stays L because there is
        /// no higher tier.
        /// </summary>
        public static CollectionsRarity GetConvertToRarity(CollectionsRarity fromRarity)
        {
            switch (fromRarity)
            {
                case CollectionsRarity.C:
                    return CollectionsRarity.R;
                
                case CollectionsRarity.R:
                    return CollectionsRarity.E;
                
                case CollectionsRarity.E:
                    return CollectionsRarity.L;
                
                case CollectionsRarity.L:
                    return CollectionsRarity.L;
            }
            SBDebug.LogWarning("Convert Duplicate: Unknown Rarity: " + fromRarity);
            return CollectionsRarity.C;
        }

        /// <summary>
        /// By default the result holds only the next tier up. For an L duplicate with a non-empty
        /// rewards list, it instead holds one rarity per configured reward, in list order.
        /// </summary>
        public static List<CollectionsRarity> GetRewardRarity(CollectionsRarity rarity, List<RewardItemConfig> rewards)
        {
            //old behaviour, same as static GetConvertToRarity
            var possibleRarities = new List<CollectionsRarity> {GetConvertToRarity(rarity)};

            //new behaviour: with rewards node being present
            if (rarity == CollectionsRarity.L && rewards != null && rewards.Count > 0)
            {
                possibleRarities = rewards.ConvertAll(r => r.GetCollectionsRarity());
            }

            return possibleRarities;
        }
    }
}
