/*
 * Fills one reward entry: it picks the icon sprite for a RewardType and writes the amount into the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace fenlevio.application
{
    public class CityBadgeRewardItemBehaviour : MonoBehaviour
    {
        public enum RewardType
        {
            ScrewMagnet,
            Fireball,
            BombRush,
            UnlimitedLives,
        }

        public GameObject reward;
        public Image icon;
        public Image sparkle;
        public TextMeshProUGUI label;
        public Sprite hingeRemovalSprite;
        public Sprite fireballSprite;
        public Sprite bombRushSprite;
        public Sprite unlimitedLivesSprite;

        public void SetReward(RewardType reward, int amount)
        {
            SetSprite(reward);
            // For UnlimitedLives, the amount is passed to a localized format, so it reads as
            // minutes of life. Every other type shows the bare number, so an amount of 3 shows as
            // "3".
            if (reward == RewardType.UnlimitedLives)
            {
                label.text = L.Format(LocaKeys.WHEEL_minutes_of_life, amount.ToString());
            }
            else
            {
                label.text = amount.ToString();
            }
        }

        private void SetSprite(RewardType reward)
        {
            // Each enum member has its own sprite field. ScrewMagnet uses hingeRemovalSprite.
            switch(reward)
            {
                case RewardType.ScrewMagnet:
                    this.icon.sprite = this.hingeRemovalSprite;
                    break;
                case RewardType.Fireball:
                    this.icon.sprite = this.fireballSprite;
                    break;
                case RewardType.BombRush:
                    this.icon.sprite = this.bombRushSprite;
                    break;
                case RewardType.UnlimitedLives:
                    this.icon.sprite = this.unlimitedLivesSprite;
                    break;
                // A value outside the four members, such as an int cast to RewardType, clears the
                // icon sprite instead of keeping the previous one.
                default:
                    this.icon.sprite = null;
                    break;
            }
        }
    }
}
