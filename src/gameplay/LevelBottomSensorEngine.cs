/*
 * Acts as a sensor at the bottom of the level, turning 2D trigger contacts into typed signals, one
 * per kind of game element. Contacts arrive from Unity's OnTriggerEnter2D on this object and from
 * two child sensors: a circle sensor, whose hits count as blocker collisions, and a
 * bubble-and-shard collection sensor, whose hits are simply forwarded. Each contact is matched by
 * tag, the matching behaviour component is fetched, and its data is dispatched if present.
 * Subscribers such as LevelBottomSensorController listen only to this engine's signals. Every
 * signal is created in the constructor, so the properties are never null.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class LevelBottomSensorEngine : BaseEngine, ILevelBottomSensorEngine
    {
        /// <summary>
        /// Its trigger-enter signal goes straight to HandleBlockerCollision, so blockers it touches
        /// raise the same signals as blockers touching this object. It must be assigned before
        /// Awake runs.
        /// </summary>
        public ColliderEventsReporter circleBouncerSensor;
        /// <summary>
        /// Its bubble and shard triggers are re-raised on this engine's own collection signals.
        /// SetBubbleCollectionSensorActive toggles its GameObject.
        /// </summary>
        public LevelBottomBubbleAndShardCollectionSensor bubbleAndShardCollectionSensor;
        
        
        public LevelBottomSensorEngine()
        {
            SpikesTriggerSignal = new Signal<SpikesData>();
            SimpleBouncerTriggerSignal = new Signal<SimpleBouncerData>();
            SlidingBouncerTriggerSignal = new Signal<SlidingBouncerData>();
            StringBouncerTriggerSignal = new Signal<StringBouncerData>();
            StringBouncerConnectionTriggerSignal = new Signal<StringBouncerConnectionData>();
            GridNodeTriggerSignal = new Signal<GridNodeData>();
            BubbleCollectionTriggerSignal = new Signal<BubbleData>();
            ShardCollectionTriggerSignal = new Signal<ShardData>();
            FlammableTriggerSignal = new Signal<FireObjectiveFlammableData>();
            DelimiterTriggerSignal = new Signal<FireObjectiveDelimiterData>();
            ObjectiveBalloonTriggerSignal = new Signal<ObjectiveBalloonData>();
            IronMagnetTriggerSignal = new Signal<IronMagnetData>();
            ReactiveBouncerTriggerSignal = new Signal<ReactiveBouncerData>();
            BreakableBouncerTriggerSignal = new Signal<BreakableBouncerData>();
            MiniCannonTriggerSignal = new Signal<MiniCannonData>();
            GeyserTriggerSignal = new Signal<GeyserData>();
            BouncerTriggerSignal = new Signal<BouncerData>();
            SpikedBouncerTriggerSignal = new Signal<SpikedBouncerData>();
            MineCartWaypointTriggerSignal = new Signal<MineCartWaypointData>();
        }

        /// <summary>
        /// The child sensors are subscribed here and unsubscribed in OnDestroy, so a destroyed
        /// engine stops receiving their events.
        /// </summary>
        private void Awake()
        {
            circleBouncerSensor.triggerEnterSignal.AddListener(HandleBlockerCollision);
            bubbleAndShardCollectionSensor.bubbleTrigger.AddListener(HandleBubbleCollectionTrigger);
            bubbleAndShardCollectionSensor.shardTrigger.AddListener(HandleShardCollectionTrigger);
        }

        private void OnDestroy()
        {
            circleBouncerSensor.triggerEnterSignal.RemoveListener(HandleBlockerCollision);
            bubbleAndShardCollectionSensor.bubbleTrigger.RemoveListener(HandleBubbleCollectionTrigger);
            bubbleAndShardCollectionSensor.shardTrigger.RemoveListener(HandleShardCollectionTrigger);
        }

        /// <summary>
        /// Deactivating the GameObject stops its trigger callbacks. While inactive, no bubble or
        /// shard collection signals are raised.
        /// </summary>
        public void SetBubbleCollectionSensorActive(bool active)
        {
            bubbleAndShardCollectionSensor.gameObject.SetActive(active);
        }

        public Signal<SpikesData> SpikesTriggerSignal { get; private set; }
        public Signal<SimpleBouncerData> SimpleBouncerTriggerSignal { get; private set; }
        public Signal<SlidingBouncerData> SlidingBouncerTriggerSignal { get; private set; }
        public Signal<StringBouncerData> StringBouncerTriggerSignal { get; private set; }
        public Signal<StringBouncerConnectionData> StringBouncerConnectionTriggerSignal { get; private set; }
        public Signal<GridNodeData> GridNodeTriggerSignal { get; private set; }
        public Signal<BubbleData> BubbleCollectionTriggerSignal { get; private set; }
        public Signal<ShardData> ShardCollectionTriggerSignal { get; private set; }
        public Signal<FireObjectiveFlammableData> FlammableTriggerSignal { get; private set; }
        public Signal<FireObjectiveDelimiterData> DelimiterTriggerSignal { get; private set; }
        public Signal<ObjectiveBalloonData> ObjectiveBalloonTriggerSignal { get; private set; }
        public Signal<IronMagnetData> IronMagnetTriggerSignal { get; private set; }
        public Signal<ReactiveBouncerData> ReactiveBouncerTriggerSignal { get; private set; }
        public Signal<BreakableBouncerData> BreakableBouncerTriggerSignal { get; private set; }
        public Signal<MiniCannonData> MiniCannonTriggerSignal { get; private set; }
        public Signal<GeyserData> GeyserTriggerSignal { get; private set; }
        public Signal<BouncerData> BouncerTriggerSignal { get; private set; }
        public Signal<SpikedBouncerData> SpikedBouncerTriggerSignal { get; private set; }
        public Signal<MineCartWaypointData> MineCartWaypointTriggerSignal { get; private set; }
        
        public Transform GetTransform()
        {
            return transform;
        }

        /// <summary>
        /// Contacts from inactive objects are ignored. Next come five tag checks, then balloon and
        /// grid-node handling if none of them matched. Finally the blocker checks run for every
        /// active collider, whatever happened above.
        /// </summary>
        public void OnTriggerEnter2D(Collider2D otherCollider)
        {
            if (!otherCollider.gameObject.activeInHierarchy) return;
            
            // The || chain stops at the first check that dispatches. A matching tag whose
            // behaviour or data is missing returns false, so the later checks still run.
            var aCollisionOccured =
                   CheckGameElement<FireObjectiveFlammableData, FireObjectiveFlammableBehaviour>(otherCollider, Tags.FLAMMABLE, FlammableTriggerSignal)
                || CheckGameElement<FireObjectiveDelimiterData, FireObjectiveDelimiterBehaviour>(otherCollider, Tags.DELIMITER,  DelimiterTriggerSignal)
                || CheckGameElement<IronMagnetData, IronMagnetBehaviour>(otherCollider, Tags.IRON_MAGNET, IronMagnetTriggerSignal)
                || CheckGameElement<GeyserData, GeyserBehaviour>(otherCollider, Tags.GEYSER, GeyserTriggerSignal)
                || CheckGameElement<MineCartWaypointData, MineCartWaypointBehaviour>(otherCollider, Tags.MINE_CART, MineCartWaypointTriggerSignal);

            if (!aCollisionOccured)
            {
                //we do not care about static objectives as they are auto-resolved by having filled the buckets

                if (otherCollider.CompareTag(Tags.OBJECTIVE_BALLOON))
                {
                    // The balloon tag can be on the balloon itself or on its bottom part. In the
                    // second case the balloon behaviour is reached through the bottom part's
                    // reference.
                    var balloonBehaviour = otherCollider.GetComponent<ObjectiveBalloonBehaviour>();

                    if (balloonBehaviour == null)
                    {
                        var balloonBottomBehaviour = otherCollider.GetComponent<ObjectiveBalloonBottomBehaviour>();
                        balloonBehaviour = balloonBottomBehaviour.balloonBehaviour;
                    }

                    // The signal fires only when a balloon behaviour was found and its data is
                    // set.
                    if (balloonBehaviour != null && balloonBehaviour.data != null)
                    {
                        ObjectiveBalloonTriggerSignal.Dispatch(balloonBehaviour.data);
                    }
                }
                else if (otherCollider.gameObject.IsConnectableToGrid())
                {
                    // Colliders that can connect to the grid carry a GridNodeBehaviour. Its data
                    // is dispatched only when set.
                    var gridNode = otherCollider.GetComponent<GridNodeBehaviour>();
                    if (gridNode.data != null)
                        GridNodeTriggerSignal.Dispatch(gridNode.data);
                }
            }

            // Blocker checks run even when a signal was already dispatched above.
            HandleBlockerCollision(otherCollider);
        }

        /// <summary>
        /// Also subscribed directly to the circle sensor. That is why it repeats the active-object
        /// check instead of relying on OnTriggerEnter2D.
        /// </summary>
        private void HandleBlockerCollision(Collider2D otherCollider)
        {
            if (!otherCollider.gameObject.activeInHierarchy) return;
            
            // Mini cannons and spiked bouncers each have two tags feeding one signal. For example,
            // a collider tagged MINI_CANNON_LOADED fails the empty-cannon check and matches on the
            // next one.
            var aCollisionOccured =
                   CheckGameElement<SpikesData, SpikesBehaviour>(otherCollider, Tags.SPIKE, SpikesTriggerSignal)
                || CheckGameElement<SlidingBouncerData, SlidingBouncerBehaviour>(otherCollider, Tags.SLIDING_BOUNCER, SlidingBouncerTriggerSignal)
                || CheckGameElement<BreakableBouncerData, BreakableBouncerBehaviour>(otherCollider, Tags.BREAKABLE_BOUNCER, BreakableBouncerTriggerSignal)
                || CheckGameElement<MiniCannonData, MiniCannonBehaviour>(otherCollider, Tags.MINI_CANNON_EMPTY, MiniCannonTriggerSignal)
                || CheckGameElement<MiniCannonData, MiniCannonBehaviour>(otherCollider, Tags.MINI_CANNON_LOADED, MiniCannonTriggerSignal)
                || CheckGameElement<SpikedBouncerData, SpikedBouncerBehaviour>(otherCollider, Tags.SPIKED_BOUNCER_BOUNCER, SpikedBouncerTriggerSignal)
                || CheckGameElement<SpikedBouncerData, SpikedBouncerBehaviour>(otherCollider, Tags.SPIKED_BOUNCER_SPIKED, SpikedBouncerTriggerSignal);
            
            // Several bouncer kinds share the BOUNCER tag. Each component type is looked up on its
            // own and every one present with data dispatches its signal, so one collider can raise
            // more than one bouncer signal. The Unity bool conversion treats a missing or
            // destroyed component as false.
            if (!aCollisionOccured && otherCollider.CompareTag(Tags.BOUNCER))
            {
                var bouncerData = otherCollider.GetComponent<SimpleBouncerBehaviour>();
                if (bouncerData && bouncerData.data != null)
                {
                    SimpleBouncerTriggerSignal.Dispatch(bouncerData.data);
                }

                var stringBouncerData = otherCollider.GetComponent<StringBouncerBehaviour>();
                if (stringBouncerData && stringBouncerData.data != null)
                {
                    StringBouncerTriggerSignal.Dispatch(stringBouncerData.data);
                }

                var stringBouncerConnectionData = otherCollider.GetComponent<StringBouncerConnectionBehaviour>();
                if (stringBouncerConnectionData && stringBouncerConnectionData.data != null)
                {
                    StringBouncerConnectionTriggerSignal.Dispatch(stringBouncerConnectionData.data);
                }

                var reactiveBouncerData = otherCollider.GetComponent<ReactiveBouncerBehaviour>();
                if (reactiveBouncerData && reactiveBouncerData.data != null)
                {
                    ReactiveBouncerTriggerSignal.Dispatch(reactiveBouncerData.data);
                }

                var genericBouncerData = otherCollider.GetComponent<BouncerBehaviour>();
                if (genericBouncerData && genericBouncerData.data != null)
                {
                    BouncerTriggerSignal.Dispatch(genericBouncerData.data);
                }
            }
        }

        /// <summary>
        /// Forwards the collection sensor's bubble hits on this engine's public signal.
        /// </summary>
        private void HandleBubbleCollectionTrigger(BubbleData data)
        {
            BubbleCollectionTriggerSignal.Dispatch(data);
        }

        /// <summary>
        /// Forwards the collection sensor's shard hits on this engine's public signal.
        /// </summary>
        private void HandleShardCollectionTrigger(ShardData data)
        {
            ShardCollectionTriggerSignal.Dispatch(data);
        }

        /// <summary>
        /// Returns true only when the tag matches, the behaviour exists and its data is non-null,
        /// which are also the only cases that dispatch. The constraints tie the behaviour's data
        /// type to the signal's type.
        /// </summary>
        private static bool CheckGameElement<TData, TBehaviour>(Collider2D otherCollider, string compareTag, Signal<TData> signal)
            where TData : IBehaviourData<TBehaviour>
            where TBehaviour : DataBehaviour<TData>
        {
            var result = false;

            if (otherCollider.CompareTag(compareTag))
            {
                var behaviour = otherCollider.GetComponent<TBehaviour>();
                if (behaviour != null && behaviour.data != null)
                {
                    signal.Dispatch(behaviour.data);
                    result = true;
                }
            }

            return result;
        }
    }
}
