/*
 * Walks the player through buying one boost for free, unless that boost's purchase tutorial is
 * already complete. Run highlights the in-game boost button with a character speech, pauses
 * gameplay and opens the boost shop. It then switches the shop's first item to free purchase mode,
 * highlights it and presses it for the player. After the shop closes, Run unpauses, removes the
 * button's amount override, presses the boost button, tracks the event and marks the tutorial
 * complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialBoostPurchaseCommand : BaseAsyncCommand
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

        public Coroutine ExecuteAsync(BoostType boostType)
        {
            return _coroutineRunner.StartRoutine(Run(boostType));
        }

        private IEnumerator Run(BoostType boostType)
        {
            string tutorial = GetPurchaseTutorialForBoost(boostType);

            if (_userDataModel.GetProgress().IsTutorialCompleted(tutorial))
            {
                yield break;
            }

            GameplayUIRoot uiSceneRoot = SceneRoot.GetInstance<GameplayUIRoot>();
            GameplayBoostButton boostButton = uiSceneRoot.GetBoostButton(boostType);
            // Forcing the displayed amount to 0 shows the boost as empty during the tutorial; the
            // override is removed after the shop closes.
            boostButton.SetAmountOverride(0);
            
            ScreenRectCameraHighlightAreaProvider highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(uiSceneRoot.GetBoostButtonRectTransform(boostType), uiSceneRoot.uiCamera);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_boost_purchase_tutorial, CharacterSpeechPanelLocation.Middle)
                .SetupHighlightArea(highlightAreaProvider, 1.4f, HighlightShape.Circle)
                .SetupHand(new UnityEngine.Vector2(0.7f, 0.6f), 85);
            // The shop is opened only after the highlight command's coroutine completes.
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK);

            // Gameplay stays paused with the Tutorial reason until the shop dialog closes; the
            // removal below uses the same reason.
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.Tutorial);
            
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();
            // The dialog coroutine is kept rather than awaited here, so the tutorial can act
            // inside the shop and wait for it to close later.
            var shopDialogCoroutine = dialogCommand.ExecuteAsync(
                (root) =>
                {
                    root.SetupWithNewTrackingFlow(boostType, true, "game");
                },
                beforeDismissCallback: null
            );

            WaitForAnimatedSceneToAppearCommand<BoostShopDialogRoot> waitForBoostShopToAppear = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<BoostShopDialogRoot>>();
            // LoadedSceneRoot is read only after the shop's appear animation has finished.
            yield return waitForBoostShopToAppear.ExecuteAsync();

            BoostShopDialogRoot boostShopRoot = waitForBoostShopToAppear.LoadedSceneRoot;
            UnityEngine.UI.Button firstItemButton = boostShopRoot.GetFirstItemButton();
            // Index 0 matches GetFirstItemButton, so the item the hand points at is the one made
            // free.
            boostShopRoot.FreePurchaseModeForItem(0);

            highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(firstItemButton.transform.transform as RectTransform, boostShopRoot.uiCamera);
            highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(highlightAreaProvider, 1.7f, HighlightShape.RoundRect)
                .SetupHandInCenter();
            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            // Invoking onClick presses the item in code once the highlight ends.
            firstItemButton.onClick.Invoke();

            // Resumes only when the shop dialog has closed.
            yield return shopDialogCoroutine;

            _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.Tutorial);
            boostButton.RemoveAmountOverride();
            
            // Dispatching the pressed signal afterwards simulates the player tapping the boost
            // button.
            _gameplayUISignals.fromUI.boostButtonPressed.Dispatch(boostType);
            Track(boostType);

            // Completion is recorded last, so a run that stops before this line is repeated on the
            // next call, since the check above skips only completed tutorials.
            _commandFactory.Get<CompleteTutorialCommand>().Execute(tutorial);
        }

        private string GetPurchaseTutorialForBoost(BoostType boostType)
        {
            // Only RemoveHinge, Fireball and BombRush have purchase tutorials. None or any other
            // value throws, and because Run is an iterator, the throw happens when Run first
            // advances.
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    return Tutorials.HINGE_REMOVER_PURCHASE;
                case BoostType.Fireball:
                    return Tutorials.FIREBALL_PURCHASE;
                case BoostType.BombRush:
                    return Tutorials.BOMB_RUSH_PURCHASE;
                default:
                case BoostType.None:
                    throw new UnityException("Invalid boost type for tutorial: " + boostType);
            }
        }

        private void Track(BoostType boostType)
        {
            _trackingService.TrackEvent("tutorial", new Dictionary<string, object>()
            {
                {"param", null},
                {"st1", "boost tutorial " + boostType.ToString()},
                {"st2", "purchase"},
            });
        }
    }
}
