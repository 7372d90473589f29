/*
 * Spawns, animates and removes the visuals for golem bubble data on the hex grid. Create
 * instantiates the prefab at its grid node and nests it under the node's bubble appearance when
 * there is one. It then links the behaviour to the data and sets up culling and visuals; later
 * calls find the behaviour through that link, so Create must come first. RefreshVisuals staggers
 * updates by distance from an effect center. Destroy runs a coroutine that waits, emits particles,
 * plays a burn or explosion routine, then disconnects culling and deactivates the object.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GolemBubbleEngine : BaseHexGridEngine, IGolemBubbleEngine
    {
        public ParticleSystem explosionParticleSystem;
        public ParticleSystem burnParticleSystem;
        public GolemBubbleBehaviour prefab;

        /// <summary>
        /// Seconds of delay per world unit from the effect center; a bubble 10 units away waits 0.2
        /// s.
        /// </summary>
        private const float EFFECT_DELAY_PER_DISTANCE = .02f;

        public void Create(GolemBubbleData golemBubbleData)
        {
            GolemBubbleBehaviour behaviour = Instantiate(prefab);
            GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData(golemBubbleData.gridNode);
            behaviour.transform.position = gridNodeBehaviour.transform.position;
            if (golemBubbleData.gridNode.BubbleData != null)
            {
                BubbleBehaviour bubbleBehaviour = GetBehaviourFromData(golemBubbleData.gridNode.BubbleData);
                // Nesting under the bubble's appearance makes the golem follow that bubble's
                // visual movement; assigning parent this way keeps the world position set above.
                behaviour.transform.parent = bubbleBehaviour.appearance.transform;
            }
            else
            {
                behaviour.transform.parent = gridNodeBehaviour.transform;
            }

            AttachBehaviourToData(golemBubbleData, behaviour);
            // Configure reads the world y placed above, so it must run after positioning.
            if (golemBubbleData.PhysicsCullingInfo != null)
                golemBubbleData.PhysicsCullingInfo.Configure(behaviour, behaviour.transform.position.y);
            behaviour.SetupVisuals();
        }

        public void RefreshVisuals(GolemBubbleData golemBubbleData, Vector2 effectCenterPosition)
        {
            GolemBubbleBehaviour behaviour = GetBehaviourFromData(golemBubbleData);

            // The cast to Vector2 drops z, so distance is measured in the xy plane only.
            float distanceToEffectCenter = (((Vector2) (behaviour.transform.position)) - effectCenterPosition).magnitude;
            float delay = distanceToEffectCenter * EFFECT_DELAY_PER_DISTANCE;
            behaviour.UpdateVisualsWithDelay(delay);
        }

        public void Destroy(GolemBubbleData golemBubbleData, float animationDelay, bool isCausedByFire)
        {
            StartCoroutine(DestroyRoutine(golemBubbleData, animationDelay, isCausedByFire));
        }

        private IEnumerator DestroyRoutine(GolemBubbleData golemBubbleData, float animationDelay, bool isCausedByFire)
        {
            GolemBubbleBehaviour golemBubbleBehaviour = GetBehaviourFromData(golemBubbleData);
            var currentParticleSystem = isCausedByFire ? burnParticleSystem : explosionParticleSystem;
            currentParticleSystem.transform.position = golemBubbleBehaviour.transform.position;
            // Reparenting to the engine detaches it from the bubble or node it was nested under in
            // Create, so it no longer follows that parent during the animation.
            golemBubbleBehaviour.transform.SetParent(transform);
            float waitTime = 0;
            // Accumulates scaled frame time until animationDelay passes; a zero or negative delay
            // skips the wait without yielding a frame.
            while (waitTime < animationDelay)
            {
                waitTime += Time.deltaTime;
                yield return null;
            }

            // GetBursts fills the one-slot buffer and returns the burst count, so only the first
            // burst is used and a system with none emits nothing here. The int Random.Range
            // excludes its max, so a burst of 5 to 10 emits 5 to 9 particles.
            if (currentParticleSystem.emission.GetBursts(_bursts) > 0)
            {
                var burst = _bursts[0];
                currentParticleSystem.Emit(UnityEngine.Random.Range(burst.minCount, burst.maxCount));
            }

            if (isCausedByFire)
            {
                yield return golemBubbleBehaviour.BurnRoutine();
            }
            else
            {
                yield return golemBubbleBehaviour.ExplosionRoutine();
            }

            // Culling is disconnected only after the animation finishes, and the object is then
            // deactivated rather than destroyed.
            if (golemBubbleData.PhysicsCullingInfo != null) golemBubbleData.PhysicsCullingInfo.Disconnect();
            golemBubbleBehaviour.DeactivateGameObject();
        }

        /// <summary>
        /// Reused buffer for GetBursts, so each destroy avoids allocating an array.
        /// </summary>
        private readonly ParticleSystem.Burst[] _bursts = new ParticleSystem.Burst[1];
    }
}
