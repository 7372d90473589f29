/*
 * Describes a whole level as data: one list per kind of placed element, a logic block, and the
 * color-group probability array inherited from LevelConfigProperties, which the constructor fills.
 * Every list except bubbles starts empty rather than null, and each instance gets its own lists
 * and logic object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace fenlevio.gameplay.config
{
    /// <summary>
    /// Serializable lets Unity's serializer store and restore the public fields of this class and
    /// its base.
    /// </summary>
    [Serializable]
    public class LevelConfig : LevelConfigProperties
    {
        /// <summary>
        /// This list has no initializer, so it stays null after construction until something
        /// assigns it; code reading it on a freshly built instance must allow for that.
        /// </summary>
        public List<BubbleConfig> bubbles;
        public List<IronBubbleConfig> ironBubbles = new List<IronBubbleConfig>();
        public List<IronMagnetConfig> ironMagnets = new List<IronMagnetConfig>();
        public List<PigeonHouseConfig> pigeonHouses = new List<PigeonHouseConfig>();
        public List<ObjectiveBalloonConfig> objectiveBalloons = new List<ObjectiveBalloonConfig>();
        public List<ObjectiveCollectibleConfig> objectiveCollectibles = new List<ObjectiveCollectibleConfig>();
        public List<StickyBubbleConfig> stickyBubbles = new List<StickyBubbleConfig>();
        public List<LiftingBalloonConfig> liftingBalloons = new List<LiftingBalloonConfig>();
        public List<ShelledBubbleConfig> shelledBubbles = new List<ShelledBubbleConfig>();
        public List<TurbineConfig> turbines = new List<TurbineConfig>();
        public List<SimpleBouncerConfig> bouncers = new List<SimpleBouncerConfig>();
        public List<SlidingBouncerConfig> slidingBouncers = new List<SlidingBouncerConfig>();
        public List<BreakableBouncerConfig> breakableBouncers = new List<BreakableBouncerConfig>();
        public List<SpikesConfig> spikes = new List<SpikesConfig>();
        public List<TorchConfig> torches = new List<TorchConfig>();
        public List<TorchRoomDelimiterConfig> torchRoomDelimiters = new List<TorchRoomDelimiterConfig>();
        public List<StringBouncerConfig> stringBouncers = new List<StringBouncerConfig>();
        public List<PendingMigrationConfig> pendingMigrations = new List<PendingMigrationConfig>();
        public List<RopeConfig> ropes = new List<RopeConfig>();
        public List<GameplayStoryElementConfig> storyElements = new List<GameplayStoryElementConfig>();
        public List<WindZoneConfig> windZones = new List<WindZoneConfig>();
        public List<SlidingHingeAnchorConfig> slidingHingeAnchors = new List<SlidingHingeAnchorConfig>();
        public List<SpringConfig> springs = new List<SpringConfig>();
        public List<MiniCannonConfig> miniCannons = new List<MiniCannonConfig>();
        public List<SwitchingHingeConfig> switchingHinges = new List<SwitchingHingeConfig>();
        public List<PixieConfig> pixies = new List<PixieConfig>();
        public List<ColorPortalConfig> colorPortals = new List<ColorPortalConfig>();
        public List<AntiGravityAddOnConfig> antiGravityAddOns = new List<AntiGravityAddOnConfig>();
        public List<GolemBubbleConfig> golemBubbles = new List<GolemBubbleConfig>();
        public List<FlyingBubbleConfig> flyingBubbles = new List<FlyingBubbleConfig>();
        public List<GeyserConfig> geysers = new List<GeyserConfig>();
        public List<RotatingHingeConfig> rotatingHinges = new List<RotatingHingeConfig>();
        public List<SpikyBubbleConfig> spikyBubbles = new List<SpikyBubbleConfig>();
        public List<MineCartWaypointConfig> mineCartWaypoints = new List<MineCartWaypointConfig>();

        /// <summary>
        /// Created per instance, so two configs never share one logic object.
        /// </summary>
        public LevelLogicConfig logic = new LevelLogicConfig();
        
        /// <summary>
        /// Gives every color group the same chance, so a new level starts with a uniform
        /// distribution until the probabilities are edited.
        /// </summary>
        public LevelConfig()
        {
            var colorGroupValues = EnumUtils.GetValues<ColorGroup>();
            // The array has one slot per ColorGroup value, indexed in the order GetValues returns
            // them.
            levelColorGroupProbabilties = new float[colorGroupValues.Count];
            for (int i = 0; i < colorGroupValues.Count; i++)
            {
                // With four values, each slot gets 1/4 = 0.25 and the slots sum to 1 up to float
                // rounding; with no values, the array is empty and the loop does not run.
                levelColorGroupProbabilties[i] = 1f / colorGroupValues.Count;
            }
        }
    }
}
