/*
 * A start-of-level panel that shows only the recommended boost. Setup replaces a None
 * recommendation with RemoveHinge. It then shows the boost either unlocked (amount, recommended
 * text, spinning rays, buy button and a clickable button dispatching boostClickedSignal) or locked
 * (lock icon, locked material and unlock-level text). Update keeps the amount current every frame,
 * using the type stored before the substitution. CreateAnimation fades the whole panel in.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using fenlevio.application;
using fenlevio.gameplay;
using TMPro;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// A boost shop panel that focus on one recommended boost when
    /// the game starts and does no expose alternatives.
    /// </summary>
    public class BoostShopPanelWithSingleBoost : BaseBoostShopPanel
    {
        public TextMeshProUGUI amountText;
        public TextMeshProUGUI descriptionText;
        public Button button;
        public Image icon;
        public Image spinningRays;
        public Image lockIcon;
        public BoostDescriptionConfig boostDescriptionConfig;
        public Material lockedMaterial;
        public GameObject buyButton;

        [Header("Animation")]
        public CanvasGroup canvasGroup;

        IUserInventoryReadonly _userInventory;
        BoostType _boostType;

        public override void Setup(
            IUserInventoryReadonly userInventory,
            ITimedRewardService timedRewardService,
            BoostType recommendedBoostType,
            Dictionary<BoostType, bool> unlockedBoosts,
            Dictionary<BoostType, int> unlockLevels)
        {
            _userInventory = userInventory;
            // Stored before the None fallback, so _boostType stays None in that case. Update then
            // skips the refresh, and the amount shown is the one set here for RemoveHinge.
            _boostType = recommendedBoostType;

            if(recommendedBoostType == BoostType.None)
            {
                recommendedBoostType = BoostType.RemoveHinge;
            }

            // The dictionaries must contain the type in use, which is RemoveHinge after the
            // fallback.
            bool boostIsUnlocked = unlockedBoosts[recommendedBoostType];

            amountText.text = L.Format(LocaKeys.GENERAL_x_label, userInventory.GetBoostAmount(recommendedBoostType));
            descriptionText.text = boostIsUnlocked
                ? L.Format(LocaKeys.CITY_start_level_recommended_boost_text)
                : L.Format(LocaKeys.CITY_start_level_unlock_first, unlockLevels[recommendedBoostType]);
            icon.sprite = GetSpriteForBoostType(recommendedBoostType);

            buyButton.SetActive(boostIsUnlocked);
            button.interactable = boostIsUnlocked;
            if(boostIsUnlocked)
            {
                // The lambda captures the substituted type, so a None recommendation dispatches
                // RemoveHinge when clicked.
                button.onClick.AddListener(() => boostClickedSignal.Dispatch(recommendedBoostType));
            }

            spinningRays.enabled = boostIsUnlocked;
            lockIcon.enabled = !boostIsUnlocked;
            amountText.enabled = boostIsUnlocked;
            // A null material makes the image use its default UI material. Locked icons get
            // lockedMaterial instead.
            icon.material = boostIsUnlocked ? null : lockedMaterial;
        }

        public override Tween CreateAnimation()
        {
            // Fades the panel alpha from 0 to its current value over 0.3s.
            return TweenFactory.UISequence().Append(canvasGroup.DOFade(0, 0.3f).From());
        }

        Sprite GetSpriteForBoostType(BoostType boostType)
        {
            Sprite sprite = null;
            // A type missing from the config logs a warning and leaves the icon sprite null.
            var descriptionConfig = boostDescriptionConfig.GetDescriptionForType(boostType);
            if (descriptionConfig != null)
            {
                sprite = descriptionConfig.icon;
            }
            else
            {
                SBDebug.LogWarning("No boost sprite found for boost type", boostType.ToString());
            }

            return sprite;
        }

        void Update()
        {
            if(_userInventory != null && _boostType != BoostType.None)
            {
                amountText.text = L.Format(LocaKeys.GENERAL_x_label, _userInventory.GetBoostAmount(_boostType));
            }
        }
    }
}
