/*
 * Extras button for the daily challenge. While the challenge inventory is valid and active, it
 * shows the objective icon, a countdown to the refresh time and a found-of-required count,
 * refreshed once a second. Once the challenge is invalid or no longer active, or if it never was
 * valid, it switches back to the subtitle and locks itself.
 */
using System;
using System.Collections;
using fenlevio.application;

namespace fenlevio.city
{
    public class DailyChallengeMapUIExtrasButton : BaseMapUIExtrasButton
    {
        [UnityEngine.Header("DailyChallenge")]
        public UnityEngine.UI.Image objectiveIcon;
        public TMPro.TextMeshProUGUI timerLabel;
        public TMPro.TextMeshProUGUI countLabel;

        public void Configure(DailyChallengeConfig dailyChallengeConfig,
                              IDailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptionsConfig,
                              IDailyChallengeInventoryReadonly dailyChallengeInventory,
                              IDateTimeService dateTimeService)
        {
            StartCoroutine(UpdateRoutine(dailyChallengeConfig, dailyChallengeItemDescriptionsConfig, dailyChallengeInventory, dateTimeService));
        }

        private IEnumerator UpdateRoutine(DailyChallengeConfig dailyChallengeConfig,
                                          IDailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptionsConfig,
                                          IDailyChallengeInventoryReadonly dailyChallengeInventory,
                                          IDateTimeService dateTimeService)
        {
            var waitTime = new ReusableWaitForSecondsRealtime(1);
            // Time is read before the loop and again after each wait, so each label update uses
            // the same time the activity check just passed.
            DateTime now = dateTimeService.Now(DateTimeType.Local);

            if (dailyChallengeInventory.IsValid())
            {
                // The objective index selects the description whose HUD icon is shown.
                DailyChallengeItemDescription description = dailyChallengeItemDescriptionsConfig.GetDescriptionByIndex(dailyChallengeInventory.GetObjective());

                objectiveIcon.sprite = description.hudIcon;
                subTitleLabel.enabled = false;
                timerLabel.enabled = true;
                countLabel.enabled = true;
                objectiveIcon.enabled = true;
                
                SetLocked(false);

                while (dailyChallengeInventory.IsValid() && dailyChallengeInventory.IsActive(now))
                {
                    // Remaining time is the refresh time minus now, formatted with the Hours force
                    // level.
                    TimeSpan timeRemaining = dailyChallengeInventory.GetRefreshTime().Subtract(now);
                    timerLabel.text = timeRemaining.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
                    
                    // Found equals required minus remaining nodes, e.g. 5 required with 2
                    // remaining gives 3 of 5.
                    var foundObjectiveCount = dailyChallengeConfig.levelsRequired - dailyChallengeInventory.GetRemainingNodes().Count;
                    countLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, foundObjectiveCount, dailyChallengeConfig.levelsRequired);

                    yield return waitTime;

                    now = dateTimeService.Now(DateTimeType.Local);
                }
            }

            // Reached both when the challenge was never valid and when the loop ends.
            // SetLocked(true) then sets the coming-soon subtitle.
            subTitleLabel.enabled = true;
            timerLabel.enabled = false;
            countLabel.enabled = false;
            objectiveIcon.enabled = false;

            SetLocked(true);
        }
    }
}
