/*
 * Keeps a coin balance in PlayerPrefs. AddCoinsAsPending can grow it at any time, and Execute
 * later moves it into the inventory as one CoinsTransaction before zeroing the stored value.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class AwardPendingCoinsFromMigrationCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        private const string PLAYER_PREFS_KEY = "PENDING_COINS_FROM_MIGRATION";
        public AwardPendingCoinsFromMigrationCommand()
        {
        }

        public void Execute()
        {
            int pendingCoins = PlayerPrefs.GetInt(PLAYER_PREFS_KEY, 0);
            // Zero or negative totals award nothing and are left as they are in PlayerPrefs.
            if (pendingCoins > 0)
            {
                _userDataModel.ModifyInventory(new CoinsTransaction(pendingCoins));
                PlayerPrefs.SetInt(PLAYER_PREFS_KEY, 0);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Accumulates rather than overwrites: pending 50 plus amount 30 stores 80, and Save writes
        /// it to disk at once.
        /// </summary>
        public static void AddCoinsAsPending(int amount)
        {
            int pendingCoins = PlayerPrefs.GetInt(PLAYER_PREFS_KEY, 0);
            PlayerPrefs.SetInt(PLAYER_PREFS_KEY, pendingCoins + amount);
            PlayerPrefs.Save();
        }
    }
}
