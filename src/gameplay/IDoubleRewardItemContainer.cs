/*
 * Reward items that can be doubled, in six kinds; each kind has a world position getter and a
 * matching doubling animation, the same six kinds as GameplayResultAdWheelReward's flags.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public interface IDoubleRewardItemContainer
    {
        Vector3 GetCoinPosition();

        void PlayDoubleCoinAnimation();

        Vector3 GetPiggyPosition();

        void PlayDoublePiggyAnimation();

        Vector3 GetCompetitionPosition();

        void PlayDoubleCompetitionAnimation();

        Vector3 GetCommonPosition();

        void PlayDoubleCommonAnimation();

        Vector3 GetRarePosition();

        void PlayDoubleRareAnimation();

        Vector3 GetEpicPosition();

        void PlayDoubleEpicAnimation();
    }
}
