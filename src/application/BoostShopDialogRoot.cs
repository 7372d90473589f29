/*
 * Builds and runs a modal shop for buying one boost type with coins. A caller must call one of the
 * two setup methods after construction. Setup stores the boost type, gameplay flag and tracking
 * data, builds three item rows from the boost shop config, loads a preview animation scene, and
 * fills the header and owned count. Clicking an item spends coins. On success it locks input,
 * flies icons to the header while BoostCountLabel counts up, grants the boosts, records statistics
 * if in gameplay, and dismisses with Buy. Close and back dismiss with Cancel; the coins button
 * dismisses with BuyCoins or opens a coins shop.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    /// <summary>
    /// Shows a boost count through the GENERAL_x_label key and can animate it from one value to
    /// another in real time.
    /// </summary>
    public class BoostCountLabel : MonoBehaviour
    {
        public TextMeshProUGUI countLabel;

        public void SetAmount(int boostAmount)
        {
            countLabel.text = L.Format(LocaKeys.GENERAL_x_label, boostAmount);
        }

        /// <summary>
        /// Count up the boost amount, mimic the flow animation
        /// </summary>
        public Coroutine CountUpBoosts(int startingAmount, int endAmountToCountTo, float duration, float delay = 0)
        {
            return StartCoroutine(CountUpBoostsRoutine(startingAmount, endAmountToCountTo, duration, delay));
        }

        /// <summary>
        /// True from the end of the delay until the count loop finishes; an overlapping call only
        /// logs a warning and still runs.
        /// </summary>
        private bool _countingUp;
        private IEnumerator CountUpBoostsRoutine(int startingAmount, int endAmountToCountTo, float duration, float delay = 0)
        {
            if (_countingUp)
            {
                SBDebug.LogWarning("Already counting up");
            }

            // Real-time waits and unscaledDeltaTime keep the delay and the count moving while
            // Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(delay);

            _countingUp = true;
            float delta = 0;
            while (delta < duration)
            {
                delta += Time.unscaledDeltaTime;
                float t = Mathf.Clamp01(delta / duration);
                // Example: counting from 2 to 5 over 1 s, at 0.5 s t is 0.5, the lerp gives 3.5
                // and RoundToInt shows 4.
                int displayedAmount = Mathf.RoundToInt(Mathf.Lerp(startingAmount, endAmountToCountTo, t));
                SetAmount(displayedAmount);

                yield return null;
            }

            _countingUp = false;
            // This covers a zero or negative duration, where the loop never runs and the label
            // jumps straight to the end value.
            SetAmount(endAmountToCountTo);
        }
    }

    public class BoostShopDialogRoot : AnimatedModalSceneRoot<BoostShopDialogRoot.UserAction>
    {
        /// <summary>
        /// Result passed to Dismiss: Cancel for close or back, Buy after a successful purchase,
        /// BuyCoins when a tabbed shop is already open.
        /// </summary>
        public enum UserAction
        {
            Cancel,
            Buy,
            BuyCoins
        }

        public Camera uiCamera;
        public BuyCoinsButton buyCoinsButton;
        public Button closeButton;
        public BoostShopItem shopItemPrefab;
        public Transform animationRootAnchor;

        public TextMeshProUGUI headerLabel;
        public TextMeshProUGUI descriptionLabel;
        public Image headerBoostIcon;
        public BoostCountLabel boostCountLabel;
        public ParticleSystem impactParticleSystem;

        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected ConfigService _configService;
        [Inject] protected ICoroutineRunner _coroutineRunner;
        [Inject] protected IBoostDescriptionConfig _boostDescriptionConfig;

        [Inject]
        protected AuxEnginesHolder _auxScenesHolder;

        [Inject]
        protected FeatureFlags _featureFlags;

        /// <summary>
        /// Number of rows built; the display order for the boost type is indexed directly up to
        /// this count.
        /// </summary>
        private const int ITEM_COUNT = 3;

        /// <summary>
        /// Animator taken from the additively loaded preview scene and kept under
        /// animationRootAnchor; null until that load finishes.
        /// </summary>
        private TutorialSceneAnimator _sceneAnimator = null;

        /// <summary>
        /// Sprite and scene lookups support only RemoveHinge, Fireball and BombRush; other values
        /// log an error or throw.
        /// </summary>
        private BoostType _boostType = BoostType.None;
        private bool _inGameplay = false;

        /// <summary>
        /// Cloned rows in display order, filled only by setup, so FreePurchaseModeForItem and
        /// GetFirstItemButton need setup first.
        /// </summary>
        private List<BoostShopItem> _shopItems = new List<BoostShopItem>();

        /// <summary>
        /// Funnel context shared by every tracking call and by the coin spend and reward claim in
        /// this dialog.
        /// </summary>
        private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // The prefab is a hidden template inside the layout, and clones are placed next to it.
            shopItemPrefab.gameObject.SetActive(false);
            closeButton.AddClickListener(HandleCloseButton);
        }

        /// <summary>
        /// Back behaves like Cancel, but unlike the close button it tracks no Cancel funnel step.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss(UserAction.Cancel);
            return true;
        }

        /// <summary>
        /// Builds fresh tracking data whose type is derived from the boost type, then delegates to
        /// SetupWithExistingTrackingFlow.
        /// </summary>
        public void SetupWithNewTrackingFlow(BoostType boostType, bool inGameplay, string flowForTracking, city.TierPath locationInCity = default(city.TierPath))
        {
            var trackingData = new HardCurrencyFlowTrackingData(TrackingConstants.HardCurrency.Types.ForBoost(boostType), flowForTracking, inGameplay, locationInCity);
            SetupWithExistingTrackingFlow(boostType, inGameplay, trackingData);
        }

        public void SetupWithExistingTrackingFlow(BoostType boostType, bool inGameplay, HardCurrencyFlowTrackingData hardCurrencyFlowTrackingData)
        {
            _boostType = boostType;
            _inGameplay = inGameplay;
            _hardCurrencyFlowTrackingData = hardCurrencyFlowTrackingData;

            // The Show funnel step is tracked before any UI is built.
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);

            SetupCoinsButton();


            BoostShopConfig boostShopConfig = _configService.GetConfig<BoostShopConfig>();
            List<string> displayOrder = boostShopConfig.GetDisplayOrder(_boostType);

            if (ITEM_COUNT > displayOrder.Count)
            {
                SBDebug.LogError("Invalid boost shop config", "The display order of remove hinge boosts has not enough items: " + boostShopConfig.removeHingeBoostsDisplayOrder.Count);
            }

            for (int i = 0; i < ITEM_COUNT; ++i)
            {
                // Row i uses the id at position i of the display order, so config order decides
                // on-screen order.
                string itemId = displayOrder[i];

                BoostShopItem shopItem = Instantiate(shopItemPrefab);
                shopItem.gameObject.SetActive(true);
                // Passing false keeps the clone's local layout values under the shared parent.
                shopItem.transform.SetParent(shopItemPrefab.transform.parent, false);
                _shopItems.Add(shopItem);
                SetupShopItem(i, boostShopConfig.GetBoostShopItemConfigForId(_boostType, itemId));
            }

            // Runs on the injected runner without being awaited, so the header and count below are
            // filled before the preview scene loads.
            _coroutineRunner.StartRoutine(LoadAnimationSceneAndStartAnimationRoutine());

            LocalizeHeaderDescription(boostType);
            headerBoostIcon.sprite = GetSpriteForBoost();

            // Shows the count owned now; the purchase animation later counts up from the inventory
            // value.
            int boostCount = _userDataModel.GetInventory().GetBoostAmount(boostType);
            boostCountLabel.SetAmount(boostCount);
        }

        /// <summary>
        /// BuyItemRoutine reads this flag when the item is clicked and spends 0 coins for a free
        /// item.
        /// </summary>
        public void FreePurchaseModeForItem(int index)
        {
            _shopItems[index].SetFreeLabelVisibility(true);
        }

        public Button GetFirstItemButton()
        {
            var shopItem = _shopItems[0];
            return shopItem.button;
        }

        /// <summary>
        /// The three supported types share one icon lookup in the boost description config; any
        /// other type logs an error and returns null.
        /// </summary>
        private Sprite GetSpriteForBoost()
        {
            Sprite sprite = null;
            switch (_boostType)
            {
                case BoostType.RemoveHinge:
                case BoostType.Fireball:
                case BoostType.BombRush:
                    sprite = _boostDescriptionConfig.GetDescriptionForType(_boostType).icon;
                    break;

                default:
                    SBDebug.LogError("No valid button sprite for boost type", _boostType.ToString());
                    break;
            }

            return sprite;
        }

        private void LocalizeHeaderDescription(BoostType boostType)
        {
            headerLabel.text = LocalizationHelpers.GetBoostHeader(boostType);
            descriptionLabel.text = LocalizationHelpers.GetBoostDescription(boostType);
        }

        private IEnumerator LoadAnimationSceneAndStartAnimationRoutine()
        {
            // GetAnimationSceneName throws for unsupported types, which ends this routine before
            // any load.
            var command = _commandFactory.Get<LoadSceneAdditiveCommand<GameplayTutorialPopupAnimationSceneRoot>>();

            yield return command.ExecuteAsync(GetAnimationSceneName());

            GameplayTutorialPopupAnimationSceneRoot animationSceneRoot = command.LoadedSceneRoot;
            if (animationSceneRoot)
            {
                _sceneAnimator = animationSceneRoot.sceneAnimator;
                // The animator is moved under the dialog before the scene root is destroyed, so it
                // survives that Destroy.
                _sceneAnimator.transform.SetParent(animationRootAnchor, false);
                _sceneAnimator.StartAnimation();

                Destroy(animationSceneRoot.gameObject);
            }
            else
            {
                throw new UnityException("Loaded tutorial animation scene does not contain a valid AnimationSceneRoot.");
            }
        }

        private void SetupCoinsButton()
        {
            // The coins label polls the inventory every frame, so coins bought in another shop
            // appear here while this dialog stays open.
            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);

            if(_featureFlags.autoBuyIfEnoughCoinsBought){
                buyCoinsButton.buyButton.interactable = false;
            }
        }

        private void HandleCloseButton()
        {
            // Tracks the Cancel step before dismissing.
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Cancel);
            Dismiss(UserAction.Cancel);
        }

        private void HandleBuyCoinsButtonPressed()
        {
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.CoinsButton);

            // The caller receives BuyCoins as this dialog's result.
            if (SceneRoot.GetInstance<TabbedShopRoot>() != null)
            {
                //No need to open new shop as we can already buy coins in this one
                Dismiss(UserAction.BuyCoins);
            }
            else
            {
                var flowTrackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData);
                // Opens a coins-only shop (hideTabs true) on top without waiting, so this dialog
                // stays open underneath.
                _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, true);
            }
        }

        private void SetupShopItem(int index, BoostShopItemConfig boostShopItemConfig)
        {
            BoostShopItem shopItem = _shopItems[index];
            shopItem.SetAmount(boostShopItemConfig.amount);
            shopItem.SetPrice(boostShopItemConfig.price);
            // Each row starts non-free, and the click handler captures this config and row.
            shopItem.SetFreeLabelVisibility(false);
            shopItem.SetSprite(GetSpriteForBoost());

            shopItem.button.AddClickListener(() =>
            {
                // The icon position and the free flag are read at click time, so a later
                // FreePurchaseModeForItem call still applies.
                _coroutineRunner.StartRoutine(BuyItemRoutine(boostShopItemConfig, shopItem.icon.transform.position, shopItem.IsFreeLabelVisible()));
            });
        }

        private string GetAnimationSceneName()
        {
            string sceneName = null;

            switch (_boostType)
            {
                case BoostType.RemoveHinge:
                    sceneName = "RemoveHingeBoostGameplayTutorialPopupAnimation";
                    break;

                case BoostType.Fireball:
                    sceneName = "FireballBoostGameplayTutorialPopupAnimation";
                    break;

                case BoostType.BombRush:
                    sceneName = "BombRushBoostGameplayTutorialPopupAnimation";
                    break;

                default:
                    throw new UnityException("No valid button boost type" + _boostType);
            }

            return sceneName;
        }


        /// <summary>
        /// Drives one purchase. It tracks the product choice and spends coins. On success it
        /// animates, grants the boosts, records statistics and dismisses; on failure the dialog
        /// stays open.
        /// </summary>
        private IEnumerator BuyItemRoutine(BoostShopItemConfig boostShopItemConfig, Vector3 animationStartPosition, bool isFreePurchase)
        {
            // A free item spends 0 coins and reports 0 to tracking and statistics.
            int price = isFreePurchase ? 0 : boostShopItemConfig.price;
            _hardCurrencyFlowTrackingData.ProductSelected(boostShopItemConfig.id, boostShopItemConfig.amount, price);
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

            SpendCoinsCommand command = _commandFactory.Get<SpendCoinsCommand>();

            yield return command.ExecuteAsync(price, _hardCurrencyFlowTrackingData);

            if (command.WasSuccessful)
            {
                int boostAmount = boostShopItemConfig.amount;
                // Input stays locked for the whole fly-in and count-up and is unlocked right after
                // it.
                var blockToken = _blockInputEngine.LockInput("boost animation");

                // When bought coins were spent automatically, the animation first waits briefly.
                bool shouldDelay = command.HasSpentPurchasedCoinsAutomatically;
                yield return StartCoroutine(SuccessfulPurchaseAnimationRoutine(boostAmount, animationStartPosition, shouldDelay));

                _blockInputEngine.UnlockInput(blockToken);

                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_SUCCESFULL);

                // Boosts are granted only after the animation, so the count read at animation
                // start is still the old value.
                var rewardItem = new RewardItemConfig();
                rewardItem.type = RewardItemTypeHelper.FromBoostType(_boostType).ToString();
                rewardItem.amount = boostAmount;
                var trackingData = new ClaimRewardItemTrackingData();
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItem, "purchased_with_coins", _hardCurrencyFlowTrackingData.uuid, false, ref trackingData);

                // Statistics are updated only when the dialog was opened during gameplay.
                if (_inGameplay)
                {
                    _commandFactory.Get<AddBoughtBoostToGameStatisticsCommand>().Execute(_boostType, boostAmount, price);
                }

                Dismiss(UserAction.Buy);
            }
        }

        /// <summary>
        /// Flies icons from the clicked item to the header icon and plays impact particles. The
        /// header label counts up in step with the impacts.
        /// </summary>
        private IEnumerator SuccessfulPurchaseAnimationRoutine(int amount, Vector3 animationStartPosition, bool shouldDelay)
        {
            // Wait for the user to be able to see the coins lowering
            if (shouldDelay)
            {
                yield return new WaitForSecondsRealtime(0.3f);
            }

            // Both positions are turned into screen points with the UI camera for the overlay
            // engine.
            Vector3 fromPos = uiCamera.WorldToScreenPoint(animationStartPosition);
            Vector3 toPos = uiCamera.WorldToScreenPoint(headerBoostIcon.transform.position);

            float impactSequenceDuration = 0;
            float delayBeforeImpact = 0;
            Sequence sequence = null;
            if (amount > 1)
            {
                // For several boosts, the phased sequence returns the impact duration and the
                // delay before impact, and these time the count-up.
                sequence = _auxScenesHolder.flyingIconOverlayEngine.AnimatePhasedIconSequence(amount, fromPos, toPos, GetSpriteForBoost(), impactParticleSystem,
                                                                                              FlyingIconOverlayRoot.MultiPhasedIconAnimationType.CircleUnwind, out impactSequenceDuration, out delayBeforeImpact);
            }
            else
            {
                // When only earning one boost - use a more simplified animation
                sequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCurveCircleFlyingIconsSequence(amount, fromPos, toPos, GetSpriteForBoost(), false, false);
                sequence.InsertCallback(sequence.Duration(true), () =>
                {
                    impactParticleSystem.Play();
                });
                // impactSequenceDuration stays 0 here, so the label jumps to the final count when
                // the single icon lands.
                delayBeforeImpact = sequence.Duration(true);
            }

            // This is the count before the purchase; for example, with 2 owned and 3 bought the
            // label counts from 2 to 5.
            int startingAmount = _userDataModel.GetInventory().GetBoostAmount(_boostType);
            int endAmountToCountTo = startingAmount + amount;
            boostCountLabel.CountUpBoosts(startingAmount, endAmountToCountTo, impactSequenceDuration, delayBeforeImpact);

            // Waits for the fly sequence and then a short pause before BuyItemRoutine unlocks
            // input.
            yield return sequence.WaitForCompletion();

            yield return new WaitForSecondsRealtime(0.1f);
        }
    }
}
