/*
 * Fills a row of five day slots from one reward cycle and plays their entry animation. Configure
 * must run before CreateOpenSequence, because each DailyRewardDayElement picks its animation from
 * the visuals its last Configure call left active. Slots before the current reward show as
 * collected, the current one as today, and later ones as upcoming items. The slot at index
 * rewards.Count shows the cycle's closed box instead.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application {
    public class DailyRewardCyclePanel : MonoBehaviour {
        public const int SUPPORTED_ELEMENT_COUNT = 5;

        public List<DailyRewardDayElement> dayElements;

        public void Configure(DailyRewardCycleConfig cycleConfig, RewardItemDescriptionConfig rewardItemsDescriptionConfig, DailyRewardBoxDescriptionConfigEntry boxDescriptionConfig, int rewardIndex, int dayNumber) {
            // Any mismatch between the cycle's day count, the element list and the supported count
            // of five only logs an error and leaves every slot untouched.
            if (cycleConfig.GetDayCount() != dayElements.Count || dayElements.Count != SUPPORTED_ELEMENT_COUNT) {
                Debug.LogError("improperly setup UI or config, number of days in cycle miss match");
            }
            else {
                for (int i = 0; i < cycleConfig.GetDayCount(); i++) {
                    // Slot numbers are shifted so the current slot shows dayNumber; with
                    // rewardIndex 2 and dayNumber 8, slots 0 to 4 show days 6, 7, 8, 9 and 10.
                    int relativeDay = i - rewardIndex;
                    int day = dayNumber + relativeDay;

                    if (relativeDay == 0) {
                        dayElements[i].ConfigureAsToday(day);
                    }
                    else if (relativeDay < 0) {
                        dayElements[i].ConfigureAsCollectedDay(day);
                    }
                    else if (i == cycleConfig.rewards.Count) {
                        dayElements[i].ConfigureAsUncollectedBoxDay(day, boxDescriptionConfig);
                    }
                    else {
                        RewardItemConfig rewardItemConfig = cycleConfig.rewards[i];
                        RewardItemType rewardType = rewardItemConfig.GetRewardType();

                        if (rewardType.IsCollectable() && rewardItemConfig.HasUnrolledRewardType()) {
                            rewardType = rewardItemConfig.GetUnrolledRewardType();
                        }

                        RewardItemDescriptionConfigEntry rewardItemTypeDescriptionConfig = rewardItemsDescriptionConfig.GetDescriptionForRewardItemType(rewardType);
                        dayElements[i].ConfigureAsUncollectedItemDay(day, rewardItemTypeDescriptionConfig);
                    }
                }
            }
        }

        ///<summary>
        ///set initial state of all proceeding child elements so they are not visible (alpha 0)
        ///attempting set these via inspector might work but is too tedious and error prone
        ///</summary>
        public Tween CreateOpenSequence() {
            Sequence seq = TweenFactory.UISequence();

            for (int i = 0; i < dayElements.Count; i++) {
                DailyRewardDayElement element = dayElements[i];

                // Each element starts 0.1 seconds after the one before, so five slots begin at 0,
                // 0.1, 0.2, 0.3 and 0.4 seconds.
                seq.Insert(i * 0.1f, element.CreateOpenSequence());
            }

            return seq;
        }

    }
}
