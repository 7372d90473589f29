/*
 * Spawns, shoots, drops and removes sticky bubbles on the hex grid, pairing each StickyBubbleData
 * and its GridNodeData with the instantiated behaviour. Spawned behaviours get a reference back to
 * this engine, and collisions arrive through StickyBubbleCollisionSignal, which Awake wires to the
 * handler. When a sticky bubble touches a connectable grid node it isn't already linked to, the
 * engine configures that node's bubble for the grid and raises OnSnapStickyBubbleSignal with both
 * nodes.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;
using System.Collections;

namespace fenlevio.gameplay
{
    public class StickyBubbleEngine : BaseHexGridEngine, IStickyBubbleEngine
    {
        public StickyBubbleBehaviour prefab;
        public ParticleExplosionEffectPool ParticleExplosionEffectPool;

        /// <summary>
        /// Carries the sticky bubble and the object it touched into HandleStickyBubbleCollision,
        /// subscribed in Awake.
        /// </summary>
        public Signal<StickyBubbleBehaviour, GameObject> StickyBubbleCollisionSignal = new Signal<StickyBubbleBehaviour, GameObject>();

        private const float DROP_BUBBLE_RANDOM_FORCE_POWER = 20f;
        private const float DROP_BUBBLE_RANDOM_TORQUE = 10f;

        /// <summary>
        /// The two outward signals are created in the constructor so they exist before Awake runs
        /// or any caller subscribes.
        /// </summary>
        public StickyBubbleEngine()
        {
            OnSnapStickyBubbleSignal = new Signal<GridNodeData, GridNodeData>();
            OnStickyBubbleFallingSignal = new Signal<StickyBubbleData>();
        }

        void Awake()
        {
			StickyBubbleCollisionSignal.AddListener(HandleStickyBubbleCollision);
        }

        /// <summary>
        /// Places the new bubble at the world position of its grid cell, then configures physics
        /// culling from that position's y, so positioning has to come first.
        /// </summary>
        public void CreateStickyBubble(StickyBubbleData data, int gridX, int gridY)
        {
            var bubbleBehaviour = SpawnStickyBubble(data);

            bubbleBehaviour.transform.position = _hexGrid.ToWorldPosition(new IntVector2(gridX, gridY));
            data.GridNodeData.PhysicsCullingInfo.Configure(bubbleBehaviour.gridNodeBehaviour, bubbleBehaviour.transform.position.y);
        }

        /// <summary>
        /// The grid node behaviour is detached first and its position is used afterwards for the
        /// explosion; the sticky bubble's own object is only deactivated, not destroyed.
        /// </summary>
        public void DestroyStickyBubble(StickyBubbleData data)
        {
            var gridNodeBehaviour = DetachDataBehaviour<GridNodeData, GridNodeBehaviour>(data.GridNodeData);
            DetachDataBehaviour<StickyBubbleData, StickyBubbleBehaviour>(data).DeactivateGameObject();
            StartCoroutine(ExplosionRoutine(gridNodeBehaviour.transform.position));
        }

        public void DropStickyBubble(StickyBubbleData data)
        {
            StickyBubbleBehaviour bubbleBehaviour = GetBehaviourFromData<StickyBubbleBehaviour>(data);
            bubbleBehaviour.ConfigureForDrop();
            // insideUnitCircle returns a vector of length up to 1, so the impulse has a random
            // direction and a magnitude of up to 20.
            bubbleBehaviour.rigidBody2D.AddForce(Random.insideUnitCircle * DROP_BUBBLE_RANDOM_FORCE_POWER, ForceMode2D.Impulse);
            // Torque is drawn from -10 to 10.
            bubbleBehaviour.rigidBody2D.AddTorque(Random.Range(-10f, DROP_BUBBLE_RANDOM_TORQUE), ForceMode2D.Impulse);

            OnStickyBubbleFallingSignal.Dispatch(data);
        }

        public void MakeStickyBubbleFallThrough(StickyBubbleData data)
        {
            StickyBubbleBehaviour bubbleBehaviour = GetBehaviourFromData<StickyBubbleBehaviour>(data);
            bubbleBehaviour.ConfigureForFallDown();
        }

        /// <summary>
        /// angle is in degrees: 0 gives the direction (0, 1), straight up, and 90 gives (-1, 0);
        /// the unit vector is scaled to an impulse of 110.
        /// </summary>
        public void SpawnAndShootStickyBubble(StickyBubbleData data, float angle, Vector3 startPosition)
        {
            var bubbleBehaviour = SpawnStickyBubble(data);
            bubbleBehaviour.transform.position = startPosition;
            Vector2 spawnSpeedVector = new Vector2(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
            bubbleBehaviour.rigidBody2D.AddForce(spawnSpeedVector * 110f, ForceMode2D.Impulse);
            bubbleBehaviour.ConfigureForDrop();
        }

        public Signal<GridNodeData, GridNodeData> OnSnapStickyBubbleSignal { get; private set; }
        public Signal<StickyBubbleData> OnStickyBubbleFallingSignal { get; private set; }

        /// <summary>
        /// Links the behaviour to both the sticky data and its grid node data, so later
        /// GetBehaviourFromData and DetachDataBehaviour calls can find them.
        /// </summary>
        private StickyBubbleBehaviour SpawnStickyBubble(StickyBubbleData data)
        {
            StickyBubbleBehaviour bubbleBehaviour = GameObject.Instantiate<StickyBubbleBehaviour>(prefab, transform);
            AttachBehaviourToData(data, bubbleBehaviour);
            AttachBehaviourToData(data.GridNodeData, bubbleBehaviour.gridNodeBehaviour);
            bubbleBehaviour.SetStickBubbleEngine(this);
            return bubbleBehaviour;
        }

        /// <summary>
        /// Plays the sound with a slightly random pitch (0.9 to 1.1) and volume (0.8 to 1), then
        /// returns the pooled effect once its animation has finished.
        /// </summary>
        private IEnumerator ExplosionRoutine(Vector3 position)
        {
            AudioEngine.Instance.PlaySFX(
                Sounds.Gameplay.STICKY_BUBBLE_EXPLOSION,
            pitch: Random.Range(.9f, 1.1f),
            volume: Random.Range(0.8f, 1f));
            ParticleExplosionEffectBehaviour explosionBehaviour = ParticleExplosionEffectPool.Spawn(transform);
            explosionBehaviour.transform.position = position;
            yield return explosionBehaviour.StartEffectAnimation();
            ParticleExplosionEffectPool.Despawn(explosionBehaviour);
        }

        private void HandleStickyBubbleCollision(StickyBubbleBehaviour stickyBubbleBehaviour, GameObject otherObject)
        {
            // check if it's a grid node behaviour
			if (TagsHelper.IsConnectableToGrid(otherObject))
            {
                GridNodeBehaviour otherGridNodeBehavour = otherObject.GetComponent<GridNodeBehaviour>();
                if (otherGridNodeBehavour)
                {
                    StickyBubbleData ownGridNode = stickyBubbleBehaviour.data;
                    GridNodeData otherGridNode = otherGridNodeBehavour.data;
                    
                    if (ownGridNode != null && otherGridNode != null)
                    {
                        GridNodeData ownGridNodeData = ownGridNode.GridNodeData;
                        // check if both of them are dropped, because then they shouldn't connect


                        bool bothOfUsAreDropped = ownGridNodeData.isDropped && otherGridNode.isDropped;
                        // Two dropped nodes never connect, but a dropped node can still connect to
                        // one that isn't dropped.
                        if (!bothOfUsAreDropped)
                        {
                            // check if they are already connected
                            bool areAlreadyConnected = ownGridNodeData.adjacentNodes.Contains(otherGridNode) || otherGridNode.adjacentNodes.Contains(ownGridNodeData);
                            // Adjacency is checked in both directions, so a link recorded on
                            // either side prevents a second snap.
                            if (!areAlreadyConnected)
                            {
                                // The touched node's bubble is set up for the grid before the snap
                                // signal, and the pair is passed as (own node, touched node).
                                ConfigureForGrid(otherGridNode);
                                OnSnapStickyBubbleSignal.Dispatch(ownGridNodeData, otherGridNode);

                                stickyBubbleBehaviour.Wobble();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first non-null of BubbleData, IronBubbleData and StickyBubbleData is
        /// configured, and a node with none of them is left unchanged; regular bubbles also receive
        /// their last-shot flag.
        /// </summary>
        private static void ConfigureForGrid(GridNodeData gridNode)
        {
			if (gridNode.BubbleData != null)
			{
                BubbleBehaviour bubbleBehaviour = gridNode.BubbleData.GetBehaviourFromData<BubbleBehaviour>();
                bubbleBehaviour.ConfigureForGrid(gridNode.BubbleData.isLastShotBubble);
            }
			else if (gridNode.IronBubbleData != null)
			{
				IronBubbleBehaviour bubbleBehaviour = gridNode.IronBubbleData.GetBehaviourFromData<IronBubbleBehaviour>();
                bubbleBehaviour.ConfigureForGrid();
			}
            else if(gridNode.StickyBubbleData != null)
            {
                StickyBubbleBehaviour bubbleBehaviour = gridNode.StickyBubbleData.GetBehaviourFromData<StickyBubbleBehaviour>();
                bubbleBehaviour.ConfigureForGrid();
            }
        }

    }
}
