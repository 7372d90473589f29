/*
 * Drives one day slot of the daily reward row. One of four Configure methods switches the today
 * panel, reward image, checkmark and day label into a state. CreateOpenSequence later reads which
 * of these is active to choose an entry animation.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application {
    public class DailyRewardDayElement : MonoBehaviour {
        public Image todayUI;
        public TextMeshProUGUI todayDayLabel;
        public TextMeshProUGUI todayDayShadowLabel;
        public Image rewardImage;

        public TextMeshProUGUI standardDayLabel;
        public Image collectedCheckmark;

        public void ConfigureAsToday(int day) {
            todayUI.gameObject.SetActive(true);
            todayDayLabel.text = L.Format(LocaKeys.DAILY_BONUS_day_count_break, day);
            todayDayShadowLabel.text = L.Format(LocaKeys.DAILY_BONUS_day_count_break, day);
            // Today's slot shows only the today panel; the image, checkmark and standard label are
            // hidden.
            rewardImage.enabled = false;
            collectedCheckmark.enabled = false;
            standardDayLabel.enabled = false;
        }

        ///<summary>indicates what item is in this slot and it's day index</summary>
        public void ConfigureAsUncollectedItemDay(int day, RewardItemDescriptionConfigEntry rewardItemDescriptionConfig) {
            todayUI.gameObject.SetActive(false);
            collectedCheckmark.enabled = false;

            rewardImage.enabled = true;
            //sprites may have been rotated in other states, in this state we want the standard orientation
            if (!rewardItemDescriptionConfig.type.IsTimedRewardType()) {
                rewardImage.rectTransform.rotation = Quaternion.identity;
            }
            rewardImage.sprite = rewardItemDescriptionConfig.normalSprite;

            standardDayLabel.text = L.Format(LocaKeys.DAILY_BONUS_day_count, day);
        }

        public void ConfigureAsUncollectedBoxDay(int day, DailyRewardBoxDescriptionConfigEntry rewardItemDescriptionConfig) {
            todayUI.gameObject.SetActive(false);
            collectedCheckmark.enabled = false;

            rewardImage.enabled = true;
            // Unlike the item state, the box image is always reset to the identity rotation.
            rewardImage.rectTransform.rotation = Quaternion.identity;

            rewardImage.sprite = rewardItemDescriptionConfig.closedSprite;

            standardDayLabel.text = L.Format(LocaKeys.DAILY_BONUS_day_count, day);
        }

        public void ConfigureAsCollectedDay(int day) {
            todayUI.gameObject.SetActive(false);
            collectedCheckmark.enabled = true;

            rewardImage.enabled = false;

            standardDayLabel.text = L.Format(LocaKeys.DAILY_BONUS_day_count, day);
        }

        public Tween CreateOpenSequence() {
            Sequence seq = TweenFactory.UISequence();

            // activeSelf is set by ConfigureAsToday and collectedCheckmark.enabled by
            // ConfigureAsCollectedDay, so these checks follow the last Configure call.
            if (todayUI.gameObject.activeSelf) {
                //configured to be today's reward, display as note
                seq.Insert(0f, todayUI.DOFade(0f, 0.1f).From());
                // From() makes each tween start at the given value and end at the current one. The
                // panel fades in from alpha 0 over 0.1 seconds and rises from local Y -200 with an
                // overshoot over 0.3 seconds.
                seq.Insert(0f, todayUI.transform.DOLocalMoveY(-200f, 0.3f).From().SetEase(Ease.OutBack));
            }
            else if (collectedCheckmark.enabled) {
              // The checkmark fills from empty over 0.1 seconds, while the day label plays the
              // same slide and fade as an upcoming day.
              seq.Insert(0f, collectedCheckmark.DOFillAmount(0f, 0.1f).From());
              seq.Insert(0f, standardDayLabel.transform.DOLocalMoveY(-20f, 0.2f).From(true));
              seq.Insert(0f, DOTween.To(() => standardDayLabel.alpha, (a) => standardDayLabel.alpha = a, 0f, 0.2f).From());
            }
            else {
                // From(true) treats -20 as an offset, so the label rises from 20 units below its
                // resting position over 0.2 seconds.
                seq.Insert(0f, standardDayLabel.transform.DOLocalMoveY(-20f, 0.2f).From(true));
                seq.Insert(0f, DOTween.To(() => standardDayLabel.alpha, (a) => standardDayLabel.alpha = a, 0f, 0.2f).From());
            }

            return seq;
        }
    }
}
