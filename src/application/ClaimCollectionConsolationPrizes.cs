/*
 * Pays out consolation prizes for leftover duplicates, but only once the whole collections
 * progress reports complete. For each rarity in the duplicates table, it deducts that rarity's
 * full duplicate count and takes the configured consolation prize for that rarity. It scales the
 * prize by the count and grants the whole batch in one claim under "collection_consolation". When
 * progress is not complete, nothing changes and the returned list is empty.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ClaimCollectionConsolationPrizes : BaseCommand
    {
        // DI -----------------------
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ICollectionsQueries _collectionsQueries;

        public ClaimCollectionConsolationPrizes() { }

        public List<RewardItemConfig> Execute()
        {
            List<RewardItemConfig> prizesToClaim = new List<RewardItemConfig>();
            CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();
            ICollectionsProgressReadonly collectionsProgress = _userDataModel.GetProgress().GetCollectionsProgress();

            if (collectionsProgress.IsComplete())
            {
                CalculateAvailableRewardItemCommand availableItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                foreach (KeyValuePair<string, int> pair in collectionsProgress.GetDuplicates())
                {
                    CollectionsRarity rarity = EnumUtils.GetEnum<CollectionsRarity>(pair.Key);
                    int duplicateCount = pair.Value;
                    // The deduction uses the whole count read from the duplicates table, which
                    // leaves that rarity at zero after the payout.
                    _userDataModel.ModifyProgress(new DeductFromDuplicatesTransaction(rarity, duplicateCount));
                    RewardItemConfig consolationPrize = config.GetConsolationPrizeForRarity(rarity);
                    consolationPrize = availableItemCommand.Execute(consolationPrize);
                    // Multiplies the per-duplicate prize by the count. For example, a prize amount
                    // of 10 with 3 duplicates becomes 30.
                    consolationPrize.amount = consolationPrize.amount * duplicateCount;
                    prizesToClaim.Add(consolationPrize);
                }

                ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(prizesToClaim, "collection_consolation", string.Empty, false, ref trackingData);
            }

            return prizesToClaim;
        }
    }
}
