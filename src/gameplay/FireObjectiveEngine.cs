/*
 * Builds and drives the scene objects for a fire objective on the hex grid. Flammables and
 * delimiters are instantiated from prefabs under this engine's transform, linked to their data
 * records, and then updated, grown or destroyed by passing the same data back. Bubbles can carry
 * pooled fire particles, tracked per bubble from attach until removal. Removal runs in a coroutine
 * so the flames finish before going back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class FireObjectiveEngine : BaseHexGridEngine, IFireObjectiveEngine {
        public GameObject flammablePrefab;
        public GameObject delimiterPrefab;
        public BubbleFireParticleSystemPool bubbleFirePool;

        /// <summary>
        /// Holds the fire on each bubble from AttachFireToBubble until RemoveFireFromBubble starts
        /// its routine, so a bubble has at most one entry.
        /// </summary>
        private readonly Dictionary<BubbleData, BubbleFireParticleSystems> activeBubbleFires = new Dictionary<BubbleData, BubbleFireParticleSystems>();

        public FireObjectiveEngine() {
            FlammableHitByBubbleSignal = new Signal<FireObjectiveFlammableData, BubbleData>();
            FlammableHitByFireballSignal = new Signal<FireObjectiveFlammableData>();
        }

        public Signal<FireObjectiveFlammableData, BubbleData> FlammableHitByBubbleSignal { get; private set; }
        public Signal<FireObjectiveFlammableData> FlammableHitByFireballSignal { get; private set; }

        public struct CreateFlammableVO {
            public FireObjectiveFlammableData data;
            public Vec2 position;
        }

        public void CreateFlammables(
            List<CreateFlammableVO> flammables) {

            foreach (var flammableConfig in flammables) {
                
                var gameObject = Instantiate(flammablePrefab);
                // Parenting before setting localPosition makes the grid position relative to this
                // engine, which is also the space GetFlammableYPosition reads back.
                gameObject.transform.SetParent(transform);
                gameObject.transform.localPosition = flammableConfig.position.ToVector3();
                
                var behaviour = gameObject.GetComponent<FireObjectiveFlammableBehaviour>();
                behaviour.SetIsLit(flammableConfig.data.isLit);
                behaviour.engine = this;
                
                // Links the data to this behaviour so the later methods that take only the data
                // can find it.
                AttachBehaviourToData(flammableConfig.data, behaviour);
            }
        }

        public void ChangeFlammableLitStatus(
            FireObjectiveFlammableData flammable,
            bool isLit) {
            
            var behaviour = GetBehaviourFromData<FireObjectiveFlammableBehaviour>(flammable);
            behaviour.SetIsLit(isLit);
        }

        public float GetFlammableYPosition(FireObjectiveFlammableData fireObjectiveFlammableData) {
            // Local y, so the value is in this engine's space rather than world space.
            return GetBehaviourFromData<FireObjectiveFlammableBehaviour>(fireObjectiveFlammableData).transform.localPosition.y;
        }

        public void DestroyFlammable(FireObjectiveFlammableData flammable) {
            // Detaching first means the data no longer resolves to this behaviour while its
            // destroy animation plays.
            var behaviour = DetachDataBehaviour<FireObjectiveFlammableData, FireObjectiveFlammableBehaviour>(flammable);
            behaviour.PlayAnimationAndDestroy();
        }

        public void GrowFlammable(FireObjectiveFlammableData flammable) {
            var behaviour = GetBehaviourFromData<FireObjectiveFlammableBehaviour>(flammable);
            behaviour.Grow();
        }

        public struct CreateDelimiterVO {
            public FireObjectiveDelimiterData data;
            public Vec2 position;
        }

        public void CreateDelimiters(
            List<CreateDelimiterVO> delimiters) {

            foreach (var delimiterConfig in delimiters) {
                
                var gameObject = Instantiate(delimiterPrefab);
                gameObject.transform.SetParent(transform);
                gameObject.transform.localPosition = delimiterConfig.position.ToVector3();
                
                var behaviour = gameObject.GetComponent<FireObjectiveDelimiterBehaviour>();
                // Every delimiter starts closed whatever its data says; ChangeDelimiterOpenStatus
                // opens it later.
                behaviour.SetIsOpen(false);
                
                AttachBehaviourToData(delimiterConfig.data, behaviour);
            }
        }

        public void ChangeDelimiterOpenStatus(
            FireObjectiveDelimiterData delimiter,
            bool isOpen) {
            
            var behaviour = GetBehaviourFromData<FireObjectiveDelimiterBehaviour>(delimiter);
            behaviour.SetIsOpen(isOpen);
        }

        public void DestroyDelimiter(FireObjectiveDelimiterData delimiter) {
            var behaviour = DetachDataBehaviour<FireObjectiveDelimiterData, FireObjectiveDelimiterBehaviour>(delimiter);
            behaviour.DeactivateGameObject();
        }

        public void AttachFireToBubble(BubbleData bubble) {
            var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubble);
            // Spawned under the bubble and zeroed locally so the fire sits on the bubble's centre
            // and moves with it.
            var fireSystems = bubbleFirePool.Spawn(bubbleBehaviour.transform);
            fireSystems.transform.localPosition = Vector3.zero;
            // Dictionary.Add throws if this bubble already has a fire, so a fire must be removed
            // before another is attached.
            activeBubbleFires.Add(bubble, fireSystems);
            fireSystems.fireParticleSystem.Play(true);
        }

        public void RemoveFireFromBubble(BubbleData bubble) {
            // Bubbles without a fire are ignored.
            if (activeBubbleFires.ContainsKey(bubble)) {
                StartCoroutine(RemoveBubbleFireRoutine(bubble));
            }
        }

        private IEnumerator RemoveBubbleFireRoutine(BubbleData bubble) {
            var bubbleFire = activeBubbleFires[bubble];
            // The entry goes before the first yield, so StartCoroutine clears it during the call
            // and an immediate second removal finds nothing.
            activeBubbleFires.Remove(bubble);
            bubbleFire.fireParticleSystem.Stop(true);
            // Moving the fire under the pool detaches the fading flames from the bubble, so they
            // stay in the scene if the bubble moves or is destroyed.
            bubbleFire.transform.SetParent(bubbleFirePool.transform);
            yield return new WaitForParticleSystem(bubbleFire.fireParticleSystem, true);
            // Despawning only after the wait keeps particles still on screen from being cut off.
            bubbleFirePool.Despawn(bubbleFire);
        }
    }
}
