/*
 * Row of reward icons for one coffee rush tier. The prefab image shows the first reward, and a
 * clone is created under this row for each further reward.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city {
  public class CoffeeRushRewardRow : MonoBehaviour {
    public RewardItemDescriptionConfig rewardItemDescriptionConfig;
    public Color inactiveColor;
    public Image reward;

    public void Setup(RewardItemType[] rewardTypes, bool isInactive) {
      var rewards = new Image[rewardTypes.Length];
      // rewardTypes needs at least one entry. Each icon gets its type's normal sprite, and the
      // inactive tint when isInactive is set.
      rewards[0] = reward;
      for (int i = 0; i < rewardTypes.Length; i++) {
        if (i > 0) {
          // extra tiers with more than 1 reward
          rewards[i] = Instantiate(reward, transform);
        }
        var rewardType = rewardTypes[i];
        var rewardTypeDescriptionConfigEntry = rewardItemDescriptionConfig.GetDescriptionForRewardItemType(rewardType);
        
        var rewardBonusImage = rewards[i];
        rewardBonusImage.sprite = rewardTypeDescriptionConfigEntry.normalSprite;
        if (isInactive) {
          rewardBonusImage.color = inactiveColor;
        }
      }
      

    }
  }
}
