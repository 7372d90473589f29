/*
 * Editable Unity asset for a level's settings, versioned and convertible into a LevelConfig. The
 * constructor spreads color-group probabilities evenly, ValidateVersion rejects assets whose
 * stored version differs, and ToLevelConfig copies public fields across by matching names through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using fenlevio.gameplay;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class LevelConfigSO : ScriptableObject
    {
        public const int CURRENT_VERSION = 4;
        /// <summary>
        /// Initialized to CURRENT_VERSION; ValidateVersion compares the stored value against it.
        /// </summary>
        public int version = CURRENT_VERSION;
        public int numberOfShots;
        public ObjectiveType objectiveType;
        public int objectiveGoal;
        public float[] levelColorGroupProbabilties;
        public PowerUpType designatedCompanion;

        public float heightWhereBubblesEnd;
        public float extraSpaceOnTop;

        // objectives
        public List<ObjectiveBalloonConfig> objectiveBalloons = new List<ObjectiveBalloonConfig>();
        public List<ObjectiveCollectibleConfig> objectiveCollectibles = new List<ObjectiveCollectibleConfig>();

        public List<LiftingBalloonConfig> liftingBalloons = new List<LiftingBalloonConfig>();
        public List<BouncerConfig> bouncers = new List<BouncerConfig>();
        public List<SpikesConfig> spikes = new List<SpikesConfig>();
        public List<TorchConfig> torches = new List<TorchConfig>();
        public List<TorchRoomDelimiterConfig> torchRoomDelimiters = new List<TorchRoomDelimiterConfig>();
        public List<StringBouncerConfig> stringBouncers = new List<StringBouncerConfig>();
        public List<PendingMigrationConfig> pendingMigrations = new List<PendingMigrationConfig>();
        public List<RopeConfig> ropes = new List<RopeConfig>();
        public List<GridGroupConfig> gridGroups = new List<GridGroupConfig>();

        public List<LogicNodeConfig> logicNodes = new List<LogicNodeConfig>();
        public List<LogicConnectionSenderConfig> logicSenders = new List<LogicConnectionSenderConfig>();
        public List<LogicConnectionReceiverConfig> logicReceivers = new List<LogicConnectionReceiverConfig>();

        public CannonSpawningRuleConfig[] cannonSpawningRules;
        public List<CannonRuleOverwriteSwitchConfig> cannonRuleOverwriteSwitches = new List<CannonRuleOverwriteSwitchConfig>();

        public List<BubbleConfig> bubbles;

        /// <summary>
        /// Example: bubbles ending at 20 with 5 extra on top give a LevelHeight of 25.
        /// </summary>
        public float LevelHeight
        {
            get { return heightWhereBubblesEnd + extraSpaceOnTop; }
        }

        public LevelConfigSO()
        {
            var colorGroups = EnumUtils.GetValues<ColorGroup>();
            levelColorGroupProbabilties = new float[colorGroups.Count];

            // Example: with 4 color groups each entry is 0.25, so they sum to 1; with no groups
            // the array is empty and the loop never runs.
            for (var i = 0; i < colorGroups.Count; ++i)
            {
                levelColorGroupProbabilties[i] = 1.0f / colorGroups.Count;
            }
        }

        public bool ValidateVersion()
        {
            if (version != CURRENT_VERSION)
            {
                // A version newer than CURRENT_VERSION is rejected the same way as an older one,
                // with an error logged as well.
                Debug.LogError("Level config version is outdated!");
                return false;
            }
            return true;
        }

        public LevelConfig ToLevelConfig()
        {
            var levelConfig = new LevelConfig();

            // GetFields() also returns public constants, and setting one throws, so a field named
            // CURRENT_VERSION is skipped.
            var fields = typeof(LevelConfig).GetFields();
            foreach (var field in fields)
            {
                var name = field.Name;
                if (name == nameof(CURRENT_VERSION))
                    continue;

                var soField = typeof(LevelConfigSO).GetField(name);
                if (soField == null)
                    continue;

                // A null value leaves the target's own value in place; lists and arrays are
                // assigned by reference, so the LevelConfig shares them with this asset, and a
                // same-named field of an incompatible type makes SetValue throw ArgumentException.
                var value = soField.GetValue(this);
                if (value != null)
                {
                    field.SetValue(levelConfig, value);
                }
            }

            return levelConfig;
        }
    }
}
