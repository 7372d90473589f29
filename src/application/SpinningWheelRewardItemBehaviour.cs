/*
 * Shows one won reward as an icon and a text label. SetReward picks the sprite from the
 * description config for the reward type and wheel rarity. It doubles the amount when asked and
 * chooses the label format: minutes for timed rewards and unlimited lives, a collection key for
 * collectables, and the plain number otherwise. A collectable that has an unrolled type first
 * shows that type with an empty label. A second later a flash swaps in the reward's own type
 * sprite and collection label.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SpinningWheelRewardItemBehaviour : MonoBehaviour
    {
        public RewardItemDescriptionConfig rewardDescriptionConfig;
        public Image icon;
        public Image sparkle;
        public TextMeshProUGUI label;
        public ParticleSystem flashParticleSystem;

        private RewardItemConfig _reward;
        private WheelRewardRarity _rarity;
        /// <summary>
        /// The amount after any doubling, kept so the delayed flash can write the same number into
        /// the label.
        /// </summary>
        private int _amount;

        public void SetReward(WheelSegmentData segmentData, bool isDoubled = false)
        {
            SetReward(segmentData.reward, segmentData.rarity, isDoubled);
        }

        public void SetReward(RewardItemConfig reward, WheelRewardRarity rarity, bool isDoubled = false)
        {
            _reward = reward;
            _rarity = rarity;
            // The reward's own type; for collectables with an unrolled type it is replaced below
            // by the unrolled type until the flash runs.
            var rewardType = _reward.GetRewardType();
            if (RewardItemTypeHelper.IsCollectable(rewardType) && _reward.HasUnrolledRewardType())
            {
                rewardType = _reward.GetUnrolledRewardType();
                FlashRevealUnrolledType();
            }

            var rewardDescription = rewardDescriptionConfig.GetDescriptionForRewardItemType(rewardType);

            icon.sprite = rewardDescription.GetSpriteForWheelRarity(_rarity);
            var amount = reward.amount;
            if (isDoubled)
            {
                // For example, an amount of 5 shows as 10.
                amount *= 2;
            }

            _amount = amount;

            // Uses the reward's own type, not the unrolled one, to choose the label format.
            if (reward.GetRewardType() == RewardItemType.UnlimitedLives || reward.IsTimedReward)
            {
                label.text = L.Format(LocaKeys.WHEEL_minutes_of_life, amount.ToString());
            }
            else if (RewardItemTypeHelper.IsCollectable(_reward.GetRewardType()))
            {
                var collectableRarity = CollectionsConfigHelper.GetCollectionsRarity(rewardType);

                if (_reward.HasUnrolledRewardType() == false)
                {
                    label.text = LocalizationHelpers.GetCollectionRewardKey(amount, collectableRarity);
                }
                else
                {
                    // The label stays empty until FlashAnimationRoutine fills it.
                    label.text = string.Empty;
                }
            }
            else
            {
                label.text = amount.ToString();
            }
        }

        private void FlashRevealUnrolledType()
        {
            StartCoroutine(FlashAnimationRoutine());
        }

        protected IEnumerator FlashAnimationRoutine()
        {
            //Throttle so the flash animation seems to take effect after the spin is over, not at the middle when slowing down
            yield return new WaitForSecondsRealtime(1f);

            flashParticleSystem.Stop(true);
            flashParticleSystem.Play(true);

            // The sprite and label are swapped while the icon is at double size, between the 0.05
            // s grow and the 0.2 s shrink.
            yield return TweenFactory.UISequence()
                .Append(icon.transform.DOScale(2f, 0.05f)
                    .SetEase(Ease.InOutSine))
                .WaitForCompletion();

            var rewardType = _reward.GetRewardType();
            var rewardDescription = rewardDescriptionConfig.GetDescriptionForRewardItemType(rewardType);
            icon.sprite = rewardDescription.GetSpriteForWheelRarity(_rarity);

            var collectableRarity = CollectionsConfigHelper.GetCollectionsRarity(rewardType);
            label.text =
                LocalizationHelpers.GetCollectionRewardKey(_amount, collectableRarity);

            yield return TweenFactory.UISequence()
                .Append(icon.transform.DOScale(1f, 0.2f)
                    .SetEase(Ease.InOutSine))
                .WaitForCompletion();

            // The coroutine ends only after the flash particles have finished.
            yield return new WaitForParticleSystem(flashParticleSystem, includeChildren: true);
        }
    }
}
