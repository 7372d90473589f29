/*
 * Owns a fixed group of four drones. It creates them and splits an ordered list of level node
 * bounds among them as patrol areas. It can also send them all off the map or hide them. When one
 * explodes, it plays sound and particles there, moves the drone just outside the map bounds and
 * restarts its patrol move, so the drone flies back into its area.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class PigeonDroneEngine : BaseEngine, IPigeonDroneEngine, IBaseEngine, IInjectable
    {
        public Collider2D mapBoundsCollider;
        public PigeonDroneBehaviour pigeonDronePrefab;
        public ParticleSystem explosionParticleSystem;

        /// <summary>
        /// The initial capacity matches the fixed drone count.
        /// </summary>
        private readonly List<PigeonDroneBehaviour> _pigeonDrones = new List<PigeonDroneBehaviour>(NUMBER_OF_PIGEON_DRONES);
        private const int NUMBER_OF_PIGEON_DRONES = 4;

        /// <summary>
        /// Placement is not animated here, so each drone starts at its area's centre.
        /// </summary>
        public void SetupPigeonDrones(List<Bounds> levelNodeBounds)
        {
            for (var index = 0; index < NUMBER_OF_PIGEON_DRONES; index++)
            {
                PigeonDroneBehaviour pigeonDrone = Instantiate(pigeonDronePrefab, transform);
                pigeonDrone.Setup();
                pigeonDrone.OnPigeonDroneExplodedSignal.AddListener(OnPigeonDroneExplosion);
                _pigeonDrones.Add(pigeonDrone);
            }
            UpdatePigeonDronePositions(levelNodeBounds, false);
        }

        public void UpdatePigeonDronePositions(List<Bounds> levelNodeBounds, bool isAnimated)
        {
            // An empty list leaves the drones as they are, since indexing element 0 would fail.
            if (levelNodeBounds.Count > 0)
            {
                if (isAnimated)
                {
                    PlayLeavingHoodSound();
                }
                // Example: 10 bounds give 2.5 per drone. Drone 0 covers nodes 0–2, drone 1 covers
                // 2–4, drone 2 covers 5–7 and drone 3 covers 7–9. Neighbouring ranges can share a
                // node. With 2 bounds, drones 0 and 1 both get node 0, and drones 2 and 3 both get
                // node 1. The end index is never below the start, and the last drone ends at
                // Count-1.
                float droneQuarter = levelNodeBounds.Count / (float)NUMBER_OF_PIGEON_DRONES;
                for (var indexDrone = 0; indexDrone < NUMBER_OF_PIGEON_DRONES; indexDrone++)
                {
                    int nodeStartIndexOfArea = Mathf.FloorToInt(indexDrone * droneQuarter);
                    int nodeEndIndexOfArea = Mathf.CeilToInt((indexDrone + 1) * droneQuarter) - 1;
                    Bounds boundsToPatrolOf = levelNodeBounds[nodeStartIndexOfArea];
                    for (int indexNode = nodeStartIndexOfArea + 1; indexNode <= nodeEndIndexOfArea; indexNode++)
                    {
                        boundsToPatrolOf.Encapsulate(levelNodeBounds[indexNode]);
                    }
                    // Expand adds 8 to the size, which is 4 on each side.
                    boundsToPatrolOf.Expand(new Vector3(8f, 8f));

                    boundsToPatrolOf.center = new Vector3(boundsToPatrolOf.center.x, boundsToPatrolOf.center.y, 0f);

                    PigeonDroneBehaviour pigeonDrone = _pigeonDrones[indexDrone];

                    // When animated, drones keep their position. PatrolRoutine then finds them
                    // outside the new area, raises the alarm and flies them over fast.
                    if (!isAnimated)
                    {
                        pigeonDrone.transform.position = boundsToPatrolOf.center;
                    }

                    pigeonDrone.PatrolAround(boundsToPatrolOf);
                }
            }
        }

        public void FlyPigeonDronesOffTheMap()
        {
            PlayLeavingHoodSound();
            for (var index = 0; index < _pigeonDrones.Count; index++)
            {
                PigeonDroneBehaviour pigeonDrone = _pigeonDrones[index];
                Vector3 currentPosition = pigeonDrone.transform.position;
                // The target lies one sprite width past the map's right edge, at the drone's
                // current height.
                float toPositionX = mapBoundsCollider.bounds.max.x + pigeonDronePrefab.spriteRenderer.bounds.size.x;
                Vector3 toPosition = new Vector3(toPositionX, currentPosition.y);
                _pigeonDrones[index].FlyOff(toPosition);
            }
        }

        public void DeactivatePigeonDrones()
        {
            for (var index = 0; index < _pigeonDrones.Count; index++)
            {
                _pigeonDrones[index].gameObject.SetActive(false);
            }
        }

        private void OnPigeonDroneExplosion(PigeonDroneBehaviour explodedDrone)
        {
            AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_EXPLOSION, false, 0, 1f, 1f, false);
            explosionParticleSystem.transform.position = explodedDrone.transform.position;
            explosionParticleSystem.Play();
            Vector2 randomPoint = GetRandomSpawnPointOutsideOfBounds(mapBoundsCollider.bounds);
            explodedDrone.transform.position = randomPoint;
            // The drone keeps its patrol area, so the restarted loop sees it outside, raises the
            // alarm and flies it back in.
            explodedDrone.StartOverCurrentPatrolTween();
        }

        /// <summary>
        /// A single random value picks the edge: below 0.25 gives top, below 0.5 bottom, below 0.75
        /// right, otherwise left. Along that edge the other coordinate is random across the bounds
        /// widened by half a sprite. The half-sprite offset puts the sprite's centre just beyond
        /// the edge.
        /// </summary>
        private Vector2 GetRandomSpawnPointOutsideOfBounds(Bounds bounds)
        {
            float randomValue = Random.value;
            float randomHorizontalSpawnPoint;
            float randomVerticalSpawnPoint;
            if (randomValue < 0.5f)
            {
                randomHorizontalSpawnPoint = Random.Range(bounds.min.x - pigeonDronePrefab.spriteRenderer.bounds.extents.x, bounds.max.x + pigeonDronePrefab.spriteRenderer.bounds.extents.x);
                if (randomValue < 0.25f)
                {
                    randomVerticalSpawnPoint = bounds.max.y + pigeonDronePrefab.spriteRenderer.bounds.extents.y;
                }
                else
                {
                    randomVerticalSpawnPoint = bounds.min.y - pigeonDronePrefab.spriteRenderer.bounds.extents.y;
                }
            }
            else
            {
                randomVerticalSpawnPoint = Random.Range(bounds.min.y - pigeonDronePrefab.spriteRenderer.bounds.extents.y, bounds.max.y + pigeonDronePrefab.spriteRenderer.bounds.extents.y);
                if (randomValue < 0.75f)
                {
                    randomHorizontalSpawnPoint = bounds.max.x + pigeonDronePrefab.spriteRenderer.bounds.extents.x;
                }
                else
                {
                    randomHorizontalSpawnPoint = bounds.min.x - pigeonDronePrefab.spriteRenderer.bounds.extents.x;
                }
            }
            return new Vector2(randomHorizontalSpawnPoint, randomVerticalSpawnPoint);
        }
        private static void PlayLeavingHoodSound()
        {
            AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_MOTHERSHIP_FLYING, false, 0, 3f, 0.3f, false);
        }
    }
}
