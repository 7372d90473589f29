/*
 * Drives one boost button in the gameplay bar, showing a lock, a boost count, a plus icon when the
 * count is zero, an infinity icon or a timed-reward icon. While the object is enabled, a coroutine
 * started in OnEnable re-reads the inventory and both models every frame. `_cachedAmount` skips
 * redraws when the count has not changed. The value -1 forces the next redraw. `Setup` must supply
 * both models before `SetupWithUserInventory` gives an inventory, because the polling loop reads
 * the models as soon as the inventory is non-null. `Setup` also builds a reusable pulsate
 * sequence, which `PlayPulsateAnimation` restarts after a real-time delay.
 */
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayBoostButton : MonoBehaviour
    {
        public Sprite inactiveBackgroundSprite;
        public Sprite inactiveIcon;

        public Sprite activeBackgroundSprite;
        public Sprite activeIcon;

        public GameObject plusIcon;
        public GameObject infinityIcon;
        public GameObject timedRewardIcon;

        public TextMeshProUGUI amountText;
        public GameObject amountBG;
        public Image backgroundImage;
        public Image iconImage;
        public GameObject lockIcon;
        public Button button;
        public BoostType boostType;
        public UISparkleGlow activatedGlowEffect;

        [Header("Pulsate animation")]
        public RectTransform pulsateEffectsContainer;
        public Image pulsateEffectStar;
        public Image pulsateEffectRing;

        private IUserInventoryReadonly _inventory;
        /// <summary>
        /// -1 means "nothing cached": no real count is negative, so the next SetAmount always
        /// redraws.
        /// </summary>
        private int _cachedAmount = -1;
        private bool _isUnlocked;
        private GameplayTutorialsModel _gameplayTutorialModel;
        private TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;
        /// <summary>
        /// Timed-reward display stays off until ShowActiveTimedReward clears this flag, and it is
        /// never set back here.
        /// </summary>
        private bool _isKeepingActiveTimedRewardHidden = true;

        private Sequence _pulsateAnimation;
        private Coroutine _currentPulsateAnimationRoutine;


        public void SetupWithUserInventory (IUserInventoryReadonly inventory)
        {
            _inventory = inventory;
        }

        public void SetupIsUnlocked (bool isUnlocked)
        {
            // Clears the cache so the next frame's poll redraws the amount widgets with the new
            // lock state.
            _cachedAmount = -1;

            iconImage.gameObject.SetActive(isUnlocked);
            plusIcon.SetActive(isUnlocked);
            amountText.gameObject.SetActive(isUnlocked);
            amountBG.SetActive(isUnlocked);
            button.interactable = isUnlocked;
            SetActiveMode(false);
            lockIcon.SetActive(!isUnlocked);

            _isUnlocked = isUnlocked;
        }

        public void Setup (GameplayTutorialsModel gameplayTutorialModel, TimedRewardsGameplaySnapshotModel timedRewardsGameplaySnapshotModel)
        {
            _gameplayTutorialModel = gameplayTutorialModel;
            _timedRewardsGameplaySnapshotModel = timedRewardsGameplaySnapshotModel;

            // Create pulsate (reminder) animation

            _pulsateAnimation = TweenFactory.UISequence().SetAutoKill(false).Pause();

            // Timeline, 1.4 s in total: the container spins one turn and the star spins over 0–0.6
            // s, the star fades in at 0–0.2 s and out at 0.4–0.6 s, the star and icon scale up
            // then back, and the ring appears at 0.6 s, then fades and grows until 1.4 s.
            _pulsateAnimation.Join(pulsateEffectsContainer.DOLocalRotate(new Vector3(0, 0, -360), 0.6f, RotateMode.FastBeyond360));
            _pulsateAnimation.Join(pulsateEffectStar.transform.DORotate(new Vector3(0, 0, 500), 0.6f, RotateMode.FastBeyond360));

            _pulsateAnimation.Insert(0, pulsateEffectStar.DOFade(0f, 0.2f).From().SetEase(Ease.OutQuad));
            _pulsateAnimation.Insert(0.4f, pulsateEffectStar.DOFade(0f, 0.2f).SetEase(Ease.InQuad));

            _pulsateAnimation.Insert(0f, pulsateEffectStar.transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutQuad));
            _pulsateAnimation.Insert(0.3f, pulsateEffectStar.transform.DOScale(1f, 0.3f).SetEase(Ease.OutQuad));

            _pulsateAnimation.Insert(0f, iconImage.transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutQuad));
            _pulsateAnimation.Insert(0.3f, iconImage.transform.DOScale(1f, 0.3f).SetEase(Ease.OutQuad));

            _pulsateAnimation.Insert(0.6f, pulsateEffectRing.DOFade(0f, 0.05f).From());
            _pulsateAnimation.Insert(0.65f, pulsateEffectRing.DOFade(0f, 0.75f));
            _pulsateAnimation.Insert(0.6f, pulsateEffectRing.transform.DOScale(1.6f, 0.8f));
        }


        [UsedImplicitly]
        public void OnEnable ()
        {
            StartCoroutine(UpdateAmountRoutine());
        }

        public void SetAmountOverride (int amount)
        {
            SetAmount(amount);
            // Caches the real inventory count, not the override, so the poll's SetAmount(real)
            // matches the cache and leaves the override on screen. Example: override 5, inventory
            // 3 gives a cache of 3, so 5 stays shown until the inventory changes or
            // RemoveAmountOverride resets the cache.
            _cachedAmount = _inventory.GetBoostAmount(boostType);
        }

        public void RemoveAmountOverride ()
        {
            _cachedAmount = -1;
        }

        public void ShowActiveTimedReward ()
        {
            _isKeepingActiveTimedRewardHidden = false;
        }

        public RectTransform GetHighlightArea ()
        {
            return this.backgroundImage.rectTransform;
        }

        /// <summary>
        /// Returns false and plays nothing while the button is locked. A new call cancels a pending
        /// earlier delay, so only the latest request plays.
        /// </summary>
        public bool PlayPulsateAnimation (float delay)
        {
            if (_isUnlocked)
            {
                if (_currentPulsateAnimationRoutine != null)
                {
                    StopCoroutine(_currentPulsateAnimationRoutine);
                }

                _currentPulsateAnimationRoutine = StartCoroutine(PulsateAnimationRoutine(delay));
            }

            return _isUnlocked;
        }


        private IEnumerator PulsateAnimationRoutine (float delay)
        {
            // Real-time wait, so the delay still elapses when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(delay);

            _pulsateAnimation.Restart();
        }

        private IEnumerator UpdateAmountRoutine ()
        {
            while (true)
            {
                if (_inventory != null)
                {
                    // Priority order: the tutorial's unlimited boost first, then a shown active
                    // timed reward, then the plain inventory count.
                    if (_gameplayTutorialModel.unlimitedBoostType == this.boostType)
                    {
                        this.SetAmountToInfinity();
                    }
                    else if (!_isKeepingActiveTimedRewardHidden && _timedRewardsGameplaySnapshotModel.HasActiveBoosterReward(this.boostType))
                    {
                        this.SetAmountToReward();
                    }
                    else
                    {
                        this.SetAmount(_inventory.GetBoostAmount(this.boostType));
                    }
                }

                // Yields for one frame, so the display refreshes each frame until the object is
                // disabled, which stops the coroutine. OnEnable restarts it.
                yield return null;
            }
        }

        public void SetActiveMode (bool isActive)
        {
            this.iconImage.sprite = !isActive ? this.inactiveIcon : this.activeIcon;
            this.backgroundImage.sprite = !isActive ? this.inactiveBackgroundSprite : this.activeBackgroundSprite;
            activatedGlowEffect.gameObject.SetActive(isActive);
        }

        private void SetAmountToReward ()
        {
            this.plusIcon.SetActive(false);
            this.amountText.gameObject.SetActive(false);
            this.infinityIcon.SetActive(false);
            this.timedRewardIcon.SetActive(_isUnlocked);

            // Resets the cache so that switching back to a plain count redraws even if the number
            // is unchanged.
            _cachedAmount = -1;
            this.amountBG.SetActive(false);
        }

        private void SetAmountToInfinity ()
        {
            this.plusIcon.SetActive(false);
            this.amountText.gameObject.SetActive(false);
            this.timedRewardIcon.SetActive(false);
            this.infinityIcon.SetActive(_isUnlocked);

            _cachedAmount = -1;
            this.amountBG.SetActive(_isUnlocked);
        }

        private void SetAmount (int amount)
        {
            if (amount != _cachedAmount)
            {
                // A count of 0 shows the plus icon in place of the number. A locked button hides
                // both.
                var hasAmount = amount > 0;
                this.plusIcon.SetActive(!hasAmount && _isUnlocked);
                this.amountText.gameObject.SetActive(hasAmount && _isUnlocked);
                this.timedRewardIcon.SetActive(false);
                this.infinityIcon.SetActive(false);

                amountText.text = amount.ToString();
                _cachedAmount = amount;
                this.amountBG.SetActive(_isUnlocked);
            }
        }
    }
}
