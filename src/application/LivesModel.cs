/*
 * Holds the player's lives state: the current count, starting at 5, the next refill time, the
 * unlimited-lives end time, the life-at-risk flag and its time, the video ad count and its reset
 * time, and whether extended lives were bought. The getters expose these fields through
 * ILivesModelReadonly, while transactions such as SetLivesTransaction and SetLifeAtRiskTransaction
 * write the fields directly.
 */
using System;

namespace fenlevio.application
{
    public class LivesModel : ILivesModelReadonly
    {
        public int lives = 5;
        public DateTime nextIncrementTime;
        public DateTime unlimitedLivesEndTime;
        public bool isAtRiskOfLosingLife;
        public DateTime timeLifeMarkedAtRisk;
        public int livesFromVideoAdsToday;
        public bool hasBoughtExtendedLives;
        public DateTime nextDailyVideoAdResetTime;

        public LivesModel()
        {
        }

        public int GetLives()
        {
            return lives;
        }

        public bool IsAtRiskOfLosingLife()
        {
            return isAtRiskOfLosingLife;
        }
        public DateTime GetTimeLifeMarkedAtRisk()
        {
            return timeLifeMarkedAtRisk;
        }

        public DateTime GetNextIncrementTime()
        {
            return nextIncrementTime;
        }

        public DateTime GetNextDailyVideoAdResetTime()
        {
            return nextDailyVideoAdResetTime;
        }

        public bool GetHasBoughtExtendedLives()
        {
            return hasBoughtExtendedLives;
        }

        public DateTime GetUnlimitedLivesEndTime()
        {
            return unlimitedLivesEndTime;
        }
    }
}
