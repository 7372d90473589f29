/*
 * A start-of-level panel that shows three fixed boost tiles: remove hinge, bomb rush and fireball.
 * Setup stores the inventory and timed-reward service, then configures each tile from the unlock
 * and unlock-level dictionaries. It forwards clicks from unlocked tiles into the base panel's
 * boostClickedSignal. After Setup, Update polls every frame to refresh each tile's amount and
 * timed-reward countdown. CreateAnimation fades the header while the tiles slide in one after
 * another.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine.Assertions;
using TMPro;

namespace fenlevio.city
{
    /// <summary>
    /// A boost shop panel that shows all boosts when the game starts:
    /// The recommended booster and two optional, but helpful boosts.
    /// </summary>
    public class BoostShopPanelWithOptions : BaseBoostShopPanel
    {
        public BoostShopPanelItem removeHingeBoostItem;

        public BoostShopPanelItem fireballBoostItem;

        public BoostShopPanelItem bombRushBoostItem;

        [Header("Animation")]
        public TextMeshProUGUI headerText;

        /// <summary>
        /// Null until Setup runs, and Update checks it so no tile is refreshed before the panel is
        /// configured.
        /// </summary>
        IUserInventoryReadonly _userInventory;
        /// <summary>
        /// Read only in Update, behind the inventory check, so it is used only after Setup has
        /// assigned both services.
        /// </summary>
        ITimedRewardService _timedRewardService;

        public override void Setup(
            IUserInventoryReadonly userInventory,
            ITimedRewardService timedRewardService,
            BoostType recommendedBoostType,
            Dictionary<BoostType, bool> unlockedBoosts,
            Dictionary<BoostType, int> unlockLevels)
        {
            _userInventory = userInventory;
            _timedRewardService = timedRewardService;

            // Setup removing hinges
            SetupBoostItem(removeHingeBoostItem, BoostType.RemoveHinge, recommendedBoostType, unlockedBoosts, unlockLevels);

            // Setup bomb rush
            SetupBoostItem(bombRushBoostItem, BoostType.BombRush, recommendedBoostType, unlockedBoosts, unlockLevels);

            // Setup Fireball
            SetupBoostItem(fireballBoostItem, BoostType.Fireball, recommendedBoostType, unlockedBoosts, unlockLevels);
        }

        public override Tween CreateAnimation()
        {
            return TweenFactory.UISequence()
                .Insert(0, DOTween.To(() => headerText.alpha, (float a) => headerText.alpha = a, 0, 0.3f).From())
                .Insert(0, removeHingeBoostItem.CreateAnimation())
                .Insert(0.1f, fireballBoostItem.CreateAnimation())
                .Insert(0.2f, bombRushBoostItem.CreateAnimation());
        }
        
        /// <summary>
        /// Both dictionaries must contain boostType. Indexing a missing key throws
        /// KeyNotFoundException, which stops setup of the remaining tiles.
        /// </summary>
        void SetupBoostItem(BoostShopPanelItem item, BoostType boostType, BoostType recommendedBoostType, Dictionary<BoostType, bool> unlockedBoosts, Dictionary<BoostType, int> unlockLevels)
        {
            bool isLocked = unlockedBoosts[boostType] == false;
            item.SetLocked(isLocked);

            // A locked boost never gets the banner, even when it is recommended. For example, a
            // recommended Fireball with unlockedBoosts[Fireball] false shows the lock and no
            // banner.
            bool isRecommended = boostType == recommendedBoostType && unlockedBoosts[boostType];
            item.SetRecommended(isRecommended);

            item.SetBoostType(boostType);
            item.SetBoostName(LocalizationHelpers.GetBoostNameForNarrowSpace(boostType));
            if (isLocked == false)
            {
                // Only unlocked tiles forward clicks to the panel signal. Locked tiles also have a
                // non-interactable button from SetLocked.
                item.buttonPressedSignal.AddListener(boostClickedSignal.Dispatch);
            }

            // Set on every tile, but SetLocked hides lockedText on unlocked tiles, so this text is
            // visible only while a tile is locked.
            item.SetUnlockLevel(unlockLevels[boostType]);

            // Fills the amount immediately, so the tile shows a count before the first Update.
            UpdateBoostItemAmount(boostType, item);
        }

        void Update()
        {
            if(_userInventory != null)
            {
                UpdateBoostItemAmount(BoostType.RemoveHinge, removeHingeBoostItem);
                UpdateBoostItemAmount(BoostType.BombRush, bombRushBoostItem);
                UpdateBoostItemAmount(BoostType.Fireball, fireballBoostItem);

                UpdateBoostItemTimedRewardTimeRemaining(BoostType.RemoveHinge, removeHingeBoostItem);
                UpdateBoostItemTimedRewardTimeRemaining(BoostType.BombRush, bombRushBoostItem);
                UpdateBoostItemTimedRewardTimeRemaining(BoostType.Fireball, fireballBoostItem);
            }
        }

        void UpdateBoostItemAmount(BoostType boostType, BoostShopPanelItem item)
        {
            item.SetAmount(_userInventory.GetBoostAmount(boostType));
        }

        void UpdateBoostItemTimedRewardTimeRemaining(BoostType boostType, BoostShopPanelItem item)
        {
            // Maps the boost to its timed-reward type. The tile shows the countdown only while the
            // remaining time is positive.
            TimedRewardType rewardType = TimedRewardTypeHelper.GetRewardTypeForBooster(boostType);
            var timeSpan = _timedRewardService.GetRewardTimeRemaining(rewardType);
            item.UpdateTimedReward(timeSpan);
        }
    }
}
