/*
 * Tutorial step that highlights a boost button. Once the highlight command finishes, it plays a
 * click sound and dispatches the boost-pressed signal as if the player had tapped the button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.gameplay
{
    public class TutorialBoostActivationCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory {private get; set;}

        [Inject]
        public GameplayUISignals _gameplayUISignals {private get; set;}

        public Coroutine ExecuteAsync(BoostType boostType)
        {
            return _coroutineRunner.StartRoutine(Run(boostType));
        }

        IEnumerator Run(BoostType boostType)
        {
            // A circular highlight is built around the boost button's screen rect, with a hand
            // pointer added.
            var highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(GetScreenRectForBoostType(boostType), 1.4f, HighlightShape.Circle)
                .SetupHand(new Vector2(0.7f, 0.6f), 85f);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);
            _gameplayUISignals.fromUI.boostButtonPressed.Dispatch(boostType);
        }

        static IHighlightAreaProvider GetScreenRectForBoostType(BoostType boostType)
        {
            var gameplayUIRoot = SceneRoot.GetInstance<GameplayUIRoot>();
            if (gameplayUIRoot)
            {
                return new ScreenRectCameraHighlightAreaProvider(gameplayUIRoot.GetBoostButtonRectTransform(boostType), gameplayUIRoot.uiCamera);
            }
            // Throws when no GameplayUIRoot is loaded, since the button rect and UI camera come
            // from it. The throw happens inside the coroutine, before anything is highlighted.
            throw new UnityException("A loaded GameplayUiRoot is required for this command.");
        }
    }
}
