/*
 * Gathers collection events from every behaviour in the cauldrons array and re-dispatches each on
 * one engine-level signal of the matching type. Listeners can then subscribe once to the engine
 * instead of to each cauldron. The constructor creates the four signals, Awake wires every
 * cauldron to the forwarding handlers, and OnDestroy removes those same handlers.
 */
using Alsanor.Signals;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class CauldronsEngine : fenlevio.foundation.BaseEngine, ICauldronsEngine
    {
		/// <summary>
		/// Public and never assigned in this class; Awake and OnDestroy both iterate it, so an
		/// empty array wires nothing and a null one throws.
		/// </summary>
		public CauldronBehaviour[] cauldrons;

        /// <summary>
        /// The signals are created here rather than in Awake, so they already exist when other code
        /// reads the properties to subscribe.
        /// </summary>
        public CauldronsEngine()
        {
            BubbleCollectedSignal = new Alsanor.Signals.Signal<BubbleData>();
            ShardCollectedSignal = new Alsanor.Signals.Signal<ShardData>();
            IronBubbleCollectedSignal = new Alsanor.Signals.Signal<IronBubbleData>();
            StickyBubbleCollectedSignal = new Alsanor.Signals.Signal<StickyBubbleData>();
        }

        /// <summary>
        /// The setters are private and only the constructor assigns them, so a signal reference a
        /// listener holds stays the one that gets dispatched.
        /// </summary>
        public Signal<BubbleData> BubbleCollectedSignal { get; private set; }
        public Signal<ShardData> ShardCollectedSignal { get; private set; }
        public Signal<IronBubbleData> IronBubbleCollectedSignal { get; private set; }
        public Signal<StickyBubbleData> StickyBubbleCollectedSignal { get; private set; }

        /// <summary>
        /// Each cauldron gets all four handlers; a duplicate entry in the array would be subscribed
        /// twice and forward each event twice.
        /// </summary>
        private void Awake()
        {
            foreach (var cauldron in cauldrons)
            {
				cauldron.bubbleCollectedSignal.AddListener(HandleBubbleCollected);
                cauldron.shardCollectedSignal.AddListener(HandleShardCollected);
				cauldron.ironBubbleCollectedSignal.AddListener(HandeIronBubbleCollected);
                cauldron.stickyBubbleCollectedSignal.AddListener(HandleStickyBubbleCollected);
            }
        }

        private void OnDestroy()
        {
            foreach (var cauldron in cauldrons)
            {
				cauldron.bubbleCollectedSignal.RemoveListener(HandleBubbleCollected);
                cauldron.shardCollectedSignal.RemoveListener(HandleShardCollected);
                cauldron.ironBubbleCollectedSignal.RemoveListener(HandeIronBubbleCollected);
                cauldron.stickyBubbleCollectedSignal.RemoveListener(HandleStickyBubbleCollected);
            }
        }

        /// <summary>
        /// Each handler forwards its payload unchanged, so engine listeners cannot tell which
        /// cauldron raised the event.
        /// </summary>
        private void HandleBubbleCollected(BubbleData bubbleData)
        {
            BubbleCollectedSignal.Dispatch(bubbleData);
        }

        private void HandleShardCollected(ShardData cluster)
        {
            ShardCollectedSignal.Dispatch(cluster);
        }

        private void HandeIronBubbleCollected(IronBubbleData ironBubbleData)
        {
            IronBubbleCollectedSignal.Dispatch(ironBubbleData);
        }

        private void HandleStickyBubbleCollected(StickyBubbleData stickyBubbleData)
        {
            StickyBubbleCollectedSignal.Dispatch(stickyBubbleData);
        }
    }
}
