/*
 * Bottom gameplay bar. Awake binds the pause and cheat buttons to the public signals and relays
 * the skip button's hold signal. It also hides the skip and cheat buttons, and CI builds can turn
 * them back on. Boost-type requests are routed to one of three boost buttons. A type with no
 * button is logged and ignored.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayBottomView : MonoBehaviour
    {
        public Button pauseButton;
        public GameplayBottomSkipButton skipButton;
        public Button beatLevelButton;
        public Button loseLevelButton;
        public Button spawnPowerUpButton;

        public GameplayCompanionGaugeView companionGaugeView;

        public GameplayBoostButton removeHingeButton;
        public GameplayBoostButton fireballButton;
        public GameplayBoostButton bombRushButton;

        public readonly ButtonSignal pauseButtonSignal = new ButtonSignal();
        public readonly ButtonSignal skipButtonDownSignal = new ButtonSignal();
        public readonly ButtonSignal beatLevelSignal = new ButtonSignal();
        public readonly ButtonSignal loseLevelSignal = new ButtonSignal();
        public readonly ButtonSignal spawnPowerUpSignal = new ButtonSignal();


        [UsedImplicitly]
        protected void Awake ()
        {
            pauseButtonSignal.BindToButton(pauseButton);
            beatLevelSignal.BindToButton(beatLevelButton);
            loseLevelSignal.BindToButton(loseLevelButton);
            spawnPowerUpSignal.BindToButton(spawnPowerUpButton);
            // The skip button has its own signal type, so it is relayed through
            // HandleSkipButtonDown into skipButtonDownSignal instead of bound directly.
            skipButton.isDownSignal.AddListener(HandleSkipButtonDown);

            // Skip and cheat buttons start hidden. Only CI_EnableCheatButtons shows them again.
            skipButton.gameObject.SetActive(false);
            beatLevelButton.gameObject.SetActive(false);
            loseLevelButton.gameObject.SetActive(false);
            spawnPowerUpButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are compiled out unless
        /// SPIRIT_BUBBLES_CI is defined.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_EnableCheatButtons ()
        {
            // The presentationMode debug option keeps the cheat buttons hidden even in CI builds.
            if (!application.DebugOptions.Get<bool>("presentationMode"))
            {
                skipButton.gameObject.SetActive(true);
                beatLevelButton.gameObject.SetActive(true);
                loseLevelButton.gameObject.SetActive(true);
                spawnPowerUpButton.gameObject.SetActive(true);
            }
        }

        public void SetBoostButtonActiveMode (BoostType boostType, bool isEnabled)
        {
            var boostButton = GetBoostButton(boostType);
            if (boostButton)
            {
                boostButton.SetActiveMode(isEnabled);
            }
        }

        public Vector2 GetBoostButtonWorldPosition (BoostType boostType)
        {
            // Unsupported boost types yield Vector2.zero. The button's world z is dropped by the
            // conversion to Vector2.
            var position = Vector2.zero;
            var boostButton = GetBoostButton(boostType);
            if (boostButton)
            {
                position = boostButton.transform.position;
            }

            return position;
        }

        public void ShowActiveTimedRewardOnBoostButton (BoostType boostType)
        {
            var boostButton = GetBoostButton(boostType);
            if (boostButton)
            {
                boostButton.ShowActiveTimedReward();
            }
        }


        private void HandleSkipButtonDown ()
        {
            this.skipButtonDownSignal.Dispatch();
        }


        /// <summary>
        /// Maps a boost type to its serialized button. Any other type logs an error and returns
        /// null, and every caller checks for that.
        /// </summary>
        private GameplayBoostButton GetBoostButton (BoostType boostType)
        {
            GameplayBoostButton boostButton = null;
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    boostButton = removeHingeButton;
                    break;
                case BoostType.Fireball:
                    boostButton = fireballButton;
                    break;
                case BoostType.BombRush:
                    boostButton = bombRushButton;
                    break;
                default:
                    SBDebug.LogError("Unsupported boost type: " + boostType);
                    break;
            }

            return boostButton;
        }
    }
}
