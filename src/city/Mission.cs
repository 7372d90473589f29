using System;
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.city
{
    /// <summary>
    /// Mission or goal the player should complete in the game
    /// </summary>
    public class Mission
    {
        public enum Type
        {
            None,
            BeatNextLevel,
            BeatALevel,
            Trade,
            BuildFactory,
            UpgradeFactory,
            BuildRestaurant,
            BuildMonument,
            BuildRoadblock,
            GoToCity,
            CollectFromFactories,
            DailyChallenge,
            SpinAdWheel,
            SocialIdentityLogin,
            TimedEvent,
            CoffeeRushReachMonument,
            CoffeeRushUpgradeToTier2,
            CoffeeRushUpgradeToTier3,
            Quest,
        };

        public class Progress
        {
            public int collected;
            public int needed;

            /// <summary>
            /// A needed of 0 or less means the mission has no progress to show.
            /// </summary>
            public bool IsRelevant => needed > 0;

            /// <summary>
            /// Never true when progress is not relevant, even if collected is greater than 0.
            /// </summary>
            public bool IsCompleted => IsRelevant && collected >= needed;
        }

        public class ExpirationDate
        {
            public DateTime date;
            public DateTimeType type;
        }

        public Type type = Type.None;

        public List<NodePath> levelOptions = new List<NodePath>();

        public Progress progress = new Progress();

        public ExpirationDate expirationDate = new ExpirationDate();

        // The target used to send the player to. Can be empty sometimes.
        public NodePath target;

        /// <summary>
        /// Bucket the mission is in during A/B test, or 0 if not tested
        /// </summary>
        public int bucket;

        // Missions are sorted by priority during A/B test. 
        // The insertion order is used as tie breaker
        public int priority;

        public MissionConfig.MissionType configMissionType;

        public TimedEvent timedEvent;

        /// <summary>
        /// True if the mission is always available. Not depending on the player progress.
        /// </summary>
        public bool IsRepeatable()
        {
            // Daily challenge, quest, ad wheel and login missions are listed here even though the
            // commands above only build them under certain conditions.
            return type == Type.CollectFromFactories
                   || type == Type.DailyChallenge
                   || type == Type.Quest
                   || type == Type.SpinAdWheel
                   || type == Type.SocialIdentityLogin;
        }

        /// <summary>
        /// Creates a string associated with this particular mission suitable for trackers
        /// </summary>
        public string GetTrackingID()
        {
            // Packs type and config type together, e.g. type 11 with config type 2 gives 1102.
            int uniqueId = (int) this.type * 100 + (int) this.configMissionType;
            int NodePathFormattedId = target.ToFormattedId();
            // Shifts the id left by seven digits and adds the node id, e.g. 1102 and 345 gives
            // 11020000345; long arithmetic keeps this from overflowing int.
            return ((10000000L * uniqueId) + NodePathFormattedId).ToString();
        }

        public override string ToString()
        {
            var s = String.Format("{0} bucket={1} priority={2}", type, bucket, priority);
            if (target.IsValid())
            {
                s += " target=" + target;
            }

            if (levelOptions.Count > 0)
            {
                s += " levelOptions=";
            }

            foreach (var level in levelOptions)
            {
                s += level + ", ";
            }

            if (progress.IsRelevant)
            {
                s += " progress=" + progress.collected + "/" + progress.needed;
            }

            if (timedEvent != null)
            {
                // Appended without a separating space.
                s += timedEvent.id + "_" + timedEvent.config.contentId;
            }

            return s;
        }
    }
}
