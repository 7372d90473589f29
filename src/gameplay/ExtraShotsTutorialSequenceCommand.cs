/*
 * Runs the scripted extra shots tutorial while gameplay is paused for game logic. With the upsell
 * flag it shows the bundles dialog and highlights the first configured bundle's button. It then
 * dismisses the dialog as Ok and applies the first prepared package. Without the flag it shows the
 * single package dialog and highlights its coins button. It then grants coins equal to the package
 * price, animates them, and highlights and clicks the buy button itself before applying the
 * package. Both paths mark the tutorial complete and lift the pause they added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ExtraShotsTutorialSequenceCommand : BaseExtraShotsSequenceCommand
    {
        /// <summary>
        /// Source label shared by the coin reward claim and the tracking event, so both name the
        /// same tutorial.
        /// </summary>
        private const string TUTORIAL_EXTRA_SHOTS = "tutorial extra shots";
        
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected LevelModel _levelModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ConfigService _configService;

        protected override IEnumerator Run()
        {

            if (_featureFlags.upsellExtraShots)
            {
                _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);
                
                var extraShotsConfig =  _configService.GetConfig<UpsellExtraShotsConfig>();
                var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotBundlesDialogRoot>>();

                // The dialog routine is kept and yielded only after the highlight; the wait
                // command below supplies the open dialog's root.
                var dialogCommandRoutine = dialogCommand.ExecuteAsync((root) =>
                {
                    root.Configure(_levelModel.gameplayParameters, extraShotsConfig, true);
                    root.TrackHardCurrencyFunnel();
                });
                
                var waitForExtraShotsToAppear = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<GameplayExtraShotBundlesDialogRoot>>();
                // Waits until the bundles dialog has appeared, so its bundle button and UI camera
                // can be read.
                yield return waitForExtraShotsToAppear.ExecuteAsync();

                var extraShotsDialog = waitForExtraShotsToAppear.LoadedSceneRoot;
                var extraShotBundles = extraShotsConfig.GetExtraShotBundles();
                // Needs at least one configured bundle; index 0 is the one the tutorial points at.
                var firstBundle = extraShotBundles[0];
                var bundleButton = extraShotsDialog.GetBundleButton(firstBundle);
                
                // Highlights the button's screen rectangle as seen through the dialog's UI camera.
                var highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(bundleButton.transform as RectTransform, extraShotsDialog.uiCamera);
                var highlightData = new HighlightAreaRoot.Data()
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_out_of_shots_bundles, CharacterSpeechPanelLocation.Middle)
                .SetupHighlightArea(highlightAreaProvider, 1.3f, HighlightShape.RoundRect)
                .SetupHand(new Vector2(0.5f, 0.3f), 35f);

                // Yielding holds the tutorial until the highlight command finishes.
                yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

                // The dialog is closed as Ok in code, with no answer from the user.
                extraShotsDialog.Dismiss(DefaultModalUserAction.Ok);
                
                // Waits for the dialog routine after the dismiss, so it finishes before the
                // package is applied.
                yield return dialogCommandRoutine;
                
                // This path applies a freshly prepared first package rather than anything taken
                // from the highlighted bundle.
                var extraShotPackages = _commandFactory.Get<PrepareExtraShotsPanelConfigCommand>().Execute();
                var singlePackage = extraShotPackages[0];
                SetExtraShotsPackage(singlePackage);
                _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.EXTRA_SHOTS);
                
                _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
            }
            else
            {
                _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

                var extraShotPackages = _commandFactory.Get<PrepareExtraShotsPanelConfigCommand>().Execute();
                var singlePackage = extraShotPackages[0];
                var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotsSinglePackageDialogRoot>>();

                var dialogCommandRoutine = dialogCommand.ExecuteAsync((root) =>
                {
                    root.Configure(singlePackage, _levelModel.gameplayParameters, true);
                    root.TrackHardCurrencyFunnel();
                });
                
                var waitForExtraShotsToAppear = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<GameplayExtraShotsSinglePackageDialogRoot>>();
                yield return waitForExtraShotsToAppear.ExecuteAsync();

                var extraShotsDialog = waitForExtraShotsToAppear.LoadedSceneRoot;
                
                // The first highlight points at the coins button, before any coins are granted.
                var highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(extraShotsDialog.buyCoinsButton.transform as RectTransform, extraShotsDialog.uiCamera);
                var highlightData = new HighlightAreaRoot.Data()
                    .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_out_of_shots, CharacterSpeechPanelLocation.Middle)
                    .SetupHighlightArea(highlightAreaProvider, 1.3f, HighlightShape.RoundRect)
                    .SetupHandInCenter();
                yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

                // Grants coins equal to the package price; for example, a price of 900 grants,
                // tracks and animates 900 coins.
                var freeCoinsAmount = RewardFreeCoins(singlePackage.price);

                Track(freeCoinsAmount);

                _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.EXTRA_SHOTS);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.UI.PURCHASE_COINS, true);

                // Input stays locked only while the coins fly; the token from LockInput is what
                // unlocks it.
                var blockInputToken =_blockInputEngine.LockInput("Animating coins");
                yield return _commandFactory.Get<AnimateCoinsFlyingToCoinsButtonCommand>().ExecuteAsync(freeCoinsAmount, extraShotsDialog.buyCoinsButton, extraShotsDialog.uiCamera, new Vector2(100,100)) ;
                _blockInputEngine.UnlockInput(blockInputToken);
                
                // Starts the buy button animation before that button is highlighted.
                extraShotsDialog.StartBuyButtonAnimationForTutorial();

                var buyExtraShothighlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(extraShotsDialog.buyPackageButton.transform as RectTransform, extraShotsDialog.uiCamera);

                var buyExtraShotsHighlight = new  HighlightAreaRoot.Data()
                    .SetupHighlightArea(buyExtraShothighlightAreaProvider, 1.4f, HighlightShape.RoundRect)
                    .SetupHandInCenter();

                yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(buyExtraShotsHighlight);
                
                // Clicks the buy button in code, so the purchase runs through the button's own
                // listeners.
                extraShotsDialog.buyPackageButton.onClick.Invoke();
                
                // Waits for the dialog to close after the scripted purchase.
                yield return dialogCommandRoutine;
                
                // Any action other than Ok is only logged; the package is still applied below.
                if (dialogCommand.UserAction != DefaultModalUserAction.Ok)
                {
                    SBDebug.LogError("Unexpected user action in extra shots tutorial", dialogCommand.UserAction.ToString());
                }
                
                SetExtraShotsPackage(singlePackage);
                
                _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
            }
        }

        /// <summary>
        /// Claims a coins reward item of the given amount under the tutorial labels and returns
        /// that same amount, which the caller uses for tracking and animation.
        /// </summary>
        private int RewardFreeCoins(int freeCoinsAmount)
        {
            var rewardCoinsItem = new RewardItemConfig {type = RewardItemType.Coins.ToString(),amount = freeCoinsAmount};
            var trackingData = new ClaimRewardItemTrackingData();
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardCoinsItem, "tutorial", TUTORIAL_EXTRA_SHOTS, false, ref trackingData);
            return freeCoinsAmount;
        }

        private void Track(int coins)
        {
            // Sends a tutorial event with the coin amount as param and the tutorial label as st1.
            _trackingService.TrackEvent("tutorial", new Dictionary<string, object>(){{"param", coins},{"st1", TUTORIAL_EXTRA_SHOTS}});
        }
    }
}
