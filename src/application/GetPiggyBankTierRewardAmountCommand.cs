/*
 * Computes the piggy bank reward for a tier path, paid only for tiers not yet beaten. Execute
 * compares the level's highest beaten tier from user data with the requested tier before reading
 * the configured amount.
 */
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application {
	public class GetPiggyBankTierRewardAmountCommand : BaseCommand {

		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;

		public GetPiggyBankTierRewardAmountCommand() {
		}

		public int Execute(TierPath tierPath) {
			var    cityProgress           = _userDataModel.GetProgress().GetCityProgress(tierPath.City);
			var    levelProgress          = cityProgress.GetLevelProgress(tierPath.nodePath);
			var    highestCompletedPiggyBankTier = levelProgress != null ? levelProgress.GetHighestBeatenTier() : 0;
			// Missing level progress counts as 0 beaten; e.g. highest beaten 1: tier 2 pays the
			// second-tier amount, tier 1 pays 0.
			var    piggyBankTierReward    = highestCompletedPiggyBankTier < tierPath.tier ? GetPiggyBankTierRewardAmount(tierPath.tier) : 0;
			return piggyBankTierReward;
		}

		private int GetPiggyBankTierRewardAmount(int piggyBankTier) {
			var piggyBankConfig = _configService.GetConfig<PiggyBankConfig>();
			// Tiers other than 1 to 3 yield 0.
			switch (piggyBankTier) {
				case 1: return piggyBankConfig.firstTierRewardAmount;
				case 2: return piggyBankConfig.secondTierRewardAmount;
				case 3: return piggyBankConfig.thirdTierRewardAmount;
				default: return 0;
			}
		}

	}
}
