/*
 * Introduces a newly unlocked boost by leading the player from its button into the shop, granting
 * enough coins for the first item and having that item bought. Run exits if the boost's feature is
 * already unlocked. Otherwise it unlocks the feature, shows the button, and locks gameplay input
 * for the whole sequence. Each highlight step waits for its highlight command to finish. The coin
 * grant is animated onto the shop's coins button while general input is also blocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialBoostUnlockCommand : BaseAsyncCommand
    {
        [Inject]
        protected GameplayUISignals _gameplayUISignals;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IBlockInputEngine _blockInputEngine;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected ITrackingService _trackingService;
        [Inject]
        protected IGameplayInputEngine _gameplayInputEngine;

        public Coroutine ExecuteAsync(BoostType boostType)
        {
            return _coroutineRunner.StartRoutine(Run(boostType));
        }

        private IEnumerator Run(BoostType boostType)
        {
            string feature = UnlockableFeatures.GetFeatureForBoost(boostType);
            // The next lines record the unlock, so any later call for the same boost exits here.
            if (_userDataModel.GetProgress().IsFeatureUnlocked(feature))
            {
                yield break;
            }
            
            _commandFactory.Get<UnlockFeatureCommand>().Execute(feature);
            
            _gameplayUISignals.toUI.unlockBoostButton.Dispatch(boostType);

            // Only the RemoveHinge unlock records a funnel step.
            if (boostType == BoostType.RemoveHinge)
            {
                _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level8_got_it_use_magnet);    
            }

            // This gameplay input lock lasts for the whole tutorial; its token is released only in
            // the last line of Run.
            var blockGameplayInputToken = _gameplayInputEngine.LockInput();
            GameplayUIRoot uiSceneRoot = SceneRoot.GetInstance<GameplayUIRoot>();
            ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(uiSceneRoot.GetBoostButtonRectTransform(boostType), uiSceneRoot.uiCamera);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_boost_shop_intro, CharacterSpeechPanelLocation.Middle)
                .SetupHighlightArea(highlightAreaProvider, 1.4f, HighlightShape.Circle)
                .SetupHand(new UnityEngine.Vector2(0.7f, 0.6f), 85);
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK);

            // Dispatching the pressed signal stands in for the player's tap, and the next step
            // waits for the boost shop to appear after it.
            _gameplayUISignals.fromUI.boostButtonPressed.Dispatch(boostType);

            WaitForAnimatedSceneToAppearCommand<BoostShopDialogRoot> waitForBoostShopToAppear = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<BoostShopDialogRoot>>();
            yield return waitForBoostShopToAppear.ExecuteAsync();

            BoostShopDialogRoot boostShopRoot = waitForBoostShopToAppear.LoadedSceneRoot;
            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider((boostShopRoot.buyCoinsButton.transform as RectTransform), boostShopRoot.uiCamera);
            highlightData = new HighlightAreaRoot.Data()
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_boost_shop_buy, CharacterSpeechPanelLocation.Middle)
                .SetupHighlightArea(highlightAreaProvider, 1.3f, HighlightShape.RoundRect);
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            BoostShopConfig boostShopConfig = _configService.GetConfig<BoostShopConfig>();
            // The first id in the boost's display order selects the item whose price becomes the
            // free coin amount; an item costing 300 grants 300 coins.
            List<string> displayOrder = boostShopConfig.GetDisplayOrder(boostType);
            BoostShopItemConfig itemConfig = boostShopConfig.GetBoostShopItemConfigForId(boostType, displayOrder[0]);
            int freeCoinsAmount = itemConfig.price;

            RewardItemConfig rewardItem = new RewardItemConfig
            {
                type = RewardItemType.Coins.ToString(),
                amount = freeCoinsAmount
            };
            ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
            // The coins are claimed under the tutorial source and name before any animation plays,
            // so the grant does not depend on the animation finishing.
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItem, "tutorial", GetTutorialName(boostType), false, ref trackingData);
            Track(freeCoinsAmount, boostType);

            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.UI.PURCHASE_COINS);
            // General input is blocked only while the coins fly; the token is released as soon as
            // the animation coroutine completes.
            BlockInputToken inputToken = _blockInputEngine.LockInput("Animating coins");
            // Icons start offset by (-100, -200) screen pixels from the shop's coins button, and
            // its label counts up by the granted amount over the flight.
            yield return _commandFactory.Get<AnimateCoinsFlyingToCoinsButtonCommand>().ExecuteAsync(
                freeCoinsAmount,
                boostShopRoot.buyCoinsButton,
                boostShopRoot.uiCamera,
                new UnityEngine.Vector2(-100, -200)
            );
            _blockInputEngine.UnlockInput(inputToken);

            UnityEngine.UI.Button firstItemButton = boostShopRoot.GetFirstItemButton();
            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(firstItemButton.transform.transform as RectTransform, boostShopRoot.uiCamera);
            highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, 1.4f, HighlightShape.RoundRect)
                .SetupHandInCenter();
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            // The first item is pressed in code after its highlight, and gameplay input is
            // unlocked only after that press.
            firstItemButton.onClick.Invoke();
            _gameplayInputEngine.UnlockInput(blockGameplayInputToken);
        }

        private void Track(int coins, BoostType boostType)
        {
            _trackingService.TrackEvent("tutorial", new Dictionary<string, object>()
            {
                {"param", coins},
                {"st1", GetTutorialName(boostType)}
            });
        }
        
        /// <summary>
        /// Builds the label used both as the reward claim's name and as the tracked st1 value;
        /// Fireball gives "boost tutorial Fireball".
        /// </summary>
        private static string GetTutorialName(BoostType boostType)
        {
            return "boost tutorial " + boostType;
        }
    }
}
