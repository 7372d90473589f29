/*
 * Converts batches of duplicate collectables into new unclaimed collectables of another rarity.
 * For each rarity holding at least its configured batch size, it deducts whole batches only and
 * leaves the remainder. It adds the converted amount as unclaimed items and records reward entries
 * for display. Lower rarities convert to a fixed target rarity from the helper. The L rarity
 * converts per batch to the highest rarity that still has an open slot. Results are keyed by
 * source rarity, and rarities under the threshold are absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ResolveDuplicatesCommand : BaseCommand
    {
        // DI -----------------------
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ICollectionsQueries _collectionsQueries;
        [Inject] protected IDateTimeService _dateTimeService;

        public ResolveDuplicatesCommand() { }

        public Dictionary<CollectionsRarity, List<RewardItemConfig>> Execute()
        {
            Dictionary<CollectionsRarity, List<RewardItemConfig>> result = new Dictionary<CollectionsRarity, List<RewardItemConfig>>();
            CollectionsConfig collectionsConfig = _configService.GetConfig<CollectionsConfig>();
            // Both duplicates and open slots are read once, up front. Open slots consumed by L
            // conversions are tracked in this local dictionary only, not re-read from progress.
            var progressDuplicates = _userDataModel.GetProgress().GetCollectionsProgress().GetDuplicates();
            var availableSlots = _collectionsQueries.GetActiveSlots();
            //loop over all duplicates
            foreach (KeyValuePair<string, int> pair in progressDuplicates)
            {
                CollectionsRarity rarity = EnumUtils.GetEnum<CollectionsRarity>(pair.Key);
                int numDuplicates = pair.Value;
                int numDuplicatesToConvert = collectionsConfig.GetDuplicatesConvertAmount(rarity);
                if (numDuplicates >= numDuplicatesToConvert)
                {
                    List<RewardItemConfig> rewards = new List<RewardItemConfig>();
                    // For example, 7 duplicates with a batch size of 3 give 2 conversions and a
                    // deduction of 6, leaving 1.
                    int numConversions = Mathf.FloorToInt((float)numDuplicates / numDuplicatesToConvert);
                    int duplicatesToDeduct = numDuplicatesToConvert * numConversions;
                    _userDataModel.ModifyProgress(new DeductFromDuplicatesTransaction(rarity, duplicatesToDeduct));

                    if (rarity == CollectionsRarity.L)
                    {
                        // Each L batch is handled separately, so each can target a different
                        // rarity as open slots run out. Each batch adds its own reward entry of
                        // duplicateRewardAmount.
                        for (int i = 0; i < numConversions; i++)
                        {
                            CollectionsRarity convertRarity = GetConvertToRarity(rarity, availableSlots);
                            int convertAmount = collectionsConfig.duplicateRewardAmount;
                            _userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(convertRarity, convertAmount, _dateTimeService));
                            rewards.Add(
                            new RewardItemConfig
                            {
                                type = CollectionsConfigHelper.GetRewardItemType(convertRarity).ToString(),
                                amount = convertAmount
                            });
                        }
                    }
                    else
                    {
                        CollectionsRarity convertRarity = GetConvertToRarity(rarity, availableSlots);
                        // Other rarities always map to the same target, so all batches combine
                        // into one grant. For example, 2 conversions with a reward amount of 5
                        // grant 10.
                        int convertAmount = collectionsConfig.duplicateRewardAmount * numConversions;
                        _userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(convertRarity, convertAmount, _dateTimeService));
                        rewards.Add(
                            new RewardItemConfig
                            {
                                type = CollectionsConfigHelper.GetRewardItemType(convertRarity).ToString(),
                                amount = convertAmount
                            });
                    }
                    result[rarity] = rewards;
                }
            }

            return result;
        }

        /// <summary>
        /// C, R and E defer to the helper's fixed mapping, while L picks from open slots. Any other
        /// value logs a warning and falls back to C.
        /// </summary>
        private CollectionsRarity GetConvertToRarity(CollectionsRarity fromRarity, Dictionary<CollectionsRarity, List<CollectableSlotPath>> availableSlots)
        {
            switch (fromRarity)
            {
                case CollectionsRarity.C:
                case CollectionsRarity.R:
                case CollectionsRarity.E:
                    return CollectionsConfigHelper.GetConvertToRarity(fromRarity);
                case CollectionsRarity.L:
                    return PopHighestOpenSlotRarity(availableSlots);
                default:
                    SBDebug.LogWarning($"Convert Duplicate: Unknown Rarity: {fromRarity}");
                    return CollectionsRarity.C;
            }
        }

        /// <summary>
        /// Scans the rarity enum from its last value to its first and takes the first rarity that
        /// has an open slot. It removes one slot from that list so the next L batch sees one fewer.
        /// If no slots remain, it returns L, so the batch stays at the top rarity.
        /// </summary>
        private CollectionsRarity PopHighestOpenSlotRarity(Dictionary<CollectionsRarity, List<CollectableSlotPath>> availableSlots)
        {
            List<CollectionsRarity> collectionsRarities = EnumUtils.GetValues<CollectionsRarity>();
            for (int i = collectionsRarities.Count - 1; i >= 0; i--)
            {
                CollectionsRarity rarity = collectionsRarities[i];
                if (availableSlots.ContainsKey(rarity) && availableSlots[rarity].Count > 0)
                {
                    availableSlots[rarity].RemoveAt(0);
                    return rarity;
                }
            }
            return CollectionsRarity.L;
        }
    }
}
