/*
 * Holds one hat for the customization screen: fixed data copied from a CharacterCustomizationItem
 * plus its icon, and mutable flags for unlocked, selected, equipped and new-tag state.
 */
using fenlevio.application;
using UnityEngine;

namespace fenlevio.city
{
    public class CharacterCustomizationItemVO
    {
        public readonly string id;
        public readonly bool isUsedInEvent;
        public readonly int price;
        public readonly NodePath unlockNode;
        public readonly Sprite hatIcon;
        
        public bool isUnlocked;
        public bool isSelected;
        public bool isEquipped;
        public bool isTaggedNew;
        
        public CharacterCustomizationItemVO(CharacterCustomizationItem item, Sprite hatIcon, bool isUnlocked,
            bool isSelected, bool isEquipped, bool isTaggedNew)
        {
            id = item.id;
            isUsedInEvent = item.isUsedInEvent;
            price = item.price;
            this.unlockNode = item.unlockNode;
            this.hatIcon = hatIcon;
            this.isUnlocked = isUnlocked;
            
            this.isSelected = isSelected;
            this.isEquipped = isEquipped;
            this.isTaggedNew = isTaggedNew;
        }

        /// <summary>
        /// Backs the null hat: id is null and it counts as unlocked, while price stays 0 and the
        /// other flags false, so it is neither purchasable nor locked by progress.
        /// </summary>
        private CharacterCustomizationItemVO()
        {
            id = null;
            isUnlocked = true;
        }

        public static CharacterCustomizationItemVO GetNullHatVo()
        {
            return new CharacterCustomizationItemVO();
        }

        public bool IsPurchasable()
        {
            return price > 0;
        }

        /// <summary>
        /// A locked item with price 0 returns true; a locked item with price 50 is purchasable
        /// instead and returns false.
        /// </summary>
        public bool IsLockedByProgress()
        {
            return !isUnlocked && !IsPurchasable();
        }
    }
}
