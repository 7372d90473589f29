/*
 * Static checks on the user data for coin wheel access: whether at least one spin ticket is held
 * and whether the feature is unlocked.
 */
using fenlevio.application;

namespace fenlevio.city
{
	public static class CoinWheelQueries
	{
		public static bool HasASpinTicket(UserDataModel userDataModel)
		{
			return userDataModel.GetInventory().GetCoinWheelInventory().GetSpinTickets() > 0;
		}

		public static bool IsUnlocked(UserDataModel userDataModel)
		{
			return userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.COIN_WHEEL);
		}
	}
}
