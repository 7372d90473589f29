/*
 * Clears the daily count of lives from video ads once the stored reset time has passed.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class LifeVideoAdsCheckForDailyResetCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;

        public void Execute()
        {
            var lifeModel = _userDataModel.GetInventory().GetLivesModel();
            // The comparison is strict and in UTC: a reset time equal to the current moment does
            // not reset yet.
            if (lifeModel.GetNextDailyVideoAdResetTime() < DateTime.UtcNow)
            {
                _userDataModel.ModifyInventory(new LifeVideoAdsDailyResetTransaction());
            }
        }
    }
}
