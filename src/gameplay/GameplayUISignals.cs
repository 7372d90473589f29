/*
 * Groups the signals between gameplay code and its UI into two nested objects: fromUI carries
 * button events raised by the view, and toUI carries updates pushed to the view. Both are readonly
 * fields created with the instance, so listeners attached to any signal stay attached to the same
 * object for the instance's lifetime. Button signals use ButtonSignal, one with a BoostType
 * payload, while the rest are Signal types with zero to two payload values.
 */
using UnityEngine;
using fenlevio.gameplay.config;
using Alsanor.Signals;

#pragma warning disable 1591

namespace fenlevio.gameplay
{
    public class GameplayUISignals : IInjectable
    {
        /**
         * Signals fired by the UI
         */
        public class FromUI
        {
            public readonly ButtonSignal pauseButtonPressed = new ButtonSignal();
            /// <summary>
            /// The BoostType payload tells listeners which boost button was pressed, so this one
            /// signal serves every boost button.
            /// </summary>
            public readonly ButtonSignal<BoostType> boostButtonPressed = new ButtonSignal<BoostType>();
            public readonly ButtonSignal skipButtonDown = new ButtonSignal();
            public readonly ButtonSignal beatLevel = new ButtonSignal();
            public readonly ButtonSignal loseLevel = new ButtonSignal();
            public readonly ButtonSignal spawnPowerUp = new ButtonSignal();
        }

        /**
         * Signals which sent to the view so it can react UI changes accordingly
         */
        public class ToUI
        {
            /// <summary>
            /// Carries one objective's progress and goal together with its type, so a single
            /// dispatch updates one objective display. Both counts are plain ints with no range
            /// enforced here.
            /// </summary>
            public struct UpdateObjectiveProgressVO
            {
                public ObjectiveType objectiveType;
                public int progress;
                public int goal;
            }

            public readonly Signal<string> updateLevelNameLabelSignal = new Signal<string>();
            public readonly Signal<UpdateObjectiveProgressVO> updateObjectiveProgress = new Signal<UpdateObjectiveProgressVO>();
            public readonly Signal<int> updateScore = new Signal<int>();
            public readonly Signal triggerPulsatingBoostButtons = new Signal();
            public readonly Signal<BoostType, bool> setBoostButtonActiveMode = new Signal<BoostType, bool>();
            public readonly Signal<BoostType> unlockBoostButton = new Signal<BoostType>();
            public readonly Signal<bool> setCompanionGaugeEnabled = new Signal<bool>();
            public readonly Signal<PowerUpType> setCompanionPowerUpType = new Signal<PowerUpType>();
            public readonly Signal<float> setCompanionGaugeProgress = new Signal<float>();
            public readonly Signal<bool> setPauseButtonEnabled = new Signal<bool>();
            public readonly Signal<ResourceCollection> updateGatheredResources = new Signal<ResourceCollection>();
            public readonly Signal<bool> setNoTapTargetsMessageEnabled = new Signal<bool>();
            public readonly Signal<Vector2> playFlyObjectiveIconAnimation = new Signal<Vector2>();
            public readonly Signal showScrollSkipMessage = new Signal();
            public readonly Signal hideScrollSkipMessage = new Signal();

            public readonly Signal resetCompetitionResource = new Signal();
            public readonly Signal<Vector2> collectCompetitionResource = new Signal<Vector2>();
        }

        public readonly FromUI fromUI = new FromUI();
        public readonly ToUI toUI = new ToUI();
    }
}
