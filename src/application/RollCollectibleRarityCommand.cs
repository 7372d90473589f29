/*
 * Rolls a concrete drop rarity for an unrolled collectible reward. It maps the reward's type to a
 * rarity, asks the collections config for a random drop rarity from it and returns a new reward of
 * the rolled type. The original type is kept in unrolledType, and amount, alternative and itemId
 * are copied across.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class RollCollectibleRarityCommand : BaseCommand
    {
        // DI -----------------------
        [Inject] protected ConfigService _configService;

        public RollCollectibleRarityCommand() { }

        public RewardItemConfig Execute(RewardItemConfig unRolled)
        {
            CollectionsConfig collectionsConfig = _configService.GetConfig<CollectionsConfig>();
            CollectionsRarity dropRarity = collectionsConfig.GetRandomDropRarity(CollectionsConfigHelper.GetCollectionsRarity(unRolled.GetRewardType()));
            return new RewardItemConfig 
            {
                type = CollectionsConfigHelper.GetRewardItemType(dropRarity).ToString(),
                unrolledType = unRolled.type,
                amount = unRolled.amount,
                alternative = unRolled.alternative,
                itemId = unRolled.itemId
            };
        }
    }
}
