/*
 * A single boost tile in the start-of-level boost shop. The owning panel sets its boost type, lock
 * state, recommendation banner, name, unlock level and amount, and may push timed-reward
 * countdowns to it every frame. Locking swaps each locked/unlocked image pair, shows the lock icon
 * and unlock text, hides the amount and disables the button. A click goes from the listener added
 * in Awake, through HandleButtonClick, to buttonPressedSignal, which carries the type stored by
 * SetBoostType. CreateAnimation builds a fade-and-slide entrance tween that the panel can stagger.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using TMPro;

namespace fenlevio.city
{
    /// <summary>
    /// Items inside the boost shop panel that is shown when the game starts.
    /// Can be a recommended boost or an optional helper boost. But the core is the same.
    /// </summary>
    public class BoostShopPanelItem : MonoBehaviour
    {
        public Image lockedBackgroundImage;

        public Image unlockedBackgroundImage;
        
        public Image lockedIcon;

        public Image unlockedIcon;

        public Image lockIcon;

        public Image timedRewardIcon;

        public TextMeshProUGUI lockedText;

        public TextMeshProUGUI amountText;

        public TextMeshProUGUI timedRewardTimeRemainingText;

        public TextMeshProUGUI nameText;

        public GameObject amountContainer;

        public GameObject recommendedBanner;

        public Button button;

        /// <summary>
        /// Carries the stored boost type on every click, and the owning panel adds its listeners
        /// here.
        /// </summary>
        readonly public ButtonSignal<BoostType> buttonPressedSignal = new ButtonSignal<BoostType>();

        public BoostDescriptionConfig boostDescriptionConfig;

        [Header("Animation")]

        public CanvasGroup canvasGroup;

        /// <summary>
        /// Holds the enum default until SetBoostType runs, so a click before that dispatches the
        /// default value.
        /// </summary>
        private BoostType _boostType;

        public void SetBoostType(BoostType boostType)
        {
            _boostType = boostType;

            // Both icons get the same sprite and SetLocked only chooses which one is visible, so
            // locking needs no second lookup. A type missing from the config leaves both sprites
            // null.
            lockedIcon.sprite = GetSpriteForBoostType(boostType);
            unlockedIcon.sprite = GetSpriteForBoostType(boostType);
        }

        public void SetRecommended(bool isRecommended)
        {
            recommendedBanner.SetActive(isRecommended);
        }

        public void SetLocked(bool isLocked)
        {
            lockedIcon.enabled = isLocked;
            unlockedIcon.enabled = !isLocked;

            lockedBackgroundImage.enabled = isLocked;
            unlockedBackgroundImage.enabled = !isLocked;

            lockIcon.enabled = isLocked;
            lockedText.enabled = isLocked;
            // Hiding the amount and disabling the button together means a locked tile shows no
            // count and cannot dispatch its signal.
            amountContainer.SetActive(!isLocked);

            button.interactable = !isLocked;
        }

        public void SetAmount(int amount)
        {
            amountText.text = L.Format(LocaKeys.GENERAL_x_label, amount);
        }

        public void UpdateTimedReward(TimeSpan timeRemaining)
        {
            // Zero or negative time hides the countdown. For example, 90 seconds remaining shows
            // the icon and a minutes-level label, while 0 hides both.
            bool shouldShowRemainingTime = timeRemaining.TotalSeconds > 0;

            // Both timed-reward views are optional, and these null checks let tiles without them
            // still accept the update.
            if(timedRewardIcon != null)
            {
                timedRewardIcon.enabled = shouldShowRemainingTime;
            }

            if(timedRewardTimeRemainingText != null)
            {
                timedRewardTimeRemainingText.enabled = shouldShowRemainingTime;

                // The text is rewritten only while the label is shown, so a hidden label keeps its
                // last text.
                if(shouldShowRemainingTime)
                {
                    string labelText = timeRemaining.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
                    timedRewardTimeRemainingText.text = labelText;
                }
            }
        }

        public void SetBoostName(string boostName)
        {
            nameText.text = boostName;
        }

        public void SetUnlockLevel(int level)
        {
            lockedText.text = L.Format(LocaKeys.CITY_start_level_unlock_at_level, level);
        }

        private Sprite GetSpriteForBoostType(BoostType boostType)
        {
            Sprite sprite = null;
            // Looks up the boost's description entry. When there is no entry, it logs a warning
            // and returns null, which leaves the image without a sprite.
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

        void Awake()
        {
            // Added once per component lifetime, so repeated panel setups do not stack click
            // handlers on the button.
            button.onClick.AddListener(HandleButtonClick);
        }

        void HandleButtonClick()
        {
            buttonPressedSignal.Dispatch(_boostType);
        }

        public Tween CreateAnimation()
        {
            // Both tweens start at time 0 and last 0.3s. From makes the alpha rise from 0 to its
            // current value. From(true) is relative, so the tile slides back from 100 units along
            // local X to its current position.
            return TweenFactory.UISequence()
                .Insert(0, canvasGroup.DOFade(0, 0.3f).From())
                .Insert(0, transform.DOLocalMoveX(100, 0.3f).From(true));
        }
    }
}
