/*
 * Moves the mine cart between waypoints with DOTween and reports what its trigger touches.
 * Requested waypoints are queued and visited one at a time. Each finished tween dispatches the
 * engine's arrival signal and then starts the next queued leg. The collider reporter is active
 * only while the cart moves, so balloons and grid nodes are reported only during travel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class MineCartBehaviour : MonoBehaviour
    {
        const float SPEED = 7f;

        public ColliderEventsReporter colliderEventsReporter;

        [HideInInspector]
        public MineCartObjectiveEngine engine;

        bool _isMoving;
        Queue<MineCartWaypointBehaviour> _waypointsQueue = new Queue<MineCartWaypointBehaviour>();

        void Awake()
        {
            SetIsMoving(false);
        }

        void SetIsMoving(bool isMoving)
        {
            _isMoving = isMoving;
            colliderEventsReporter.gameObject.SetActive(isMoving);
        }

        void OnEnable()
        {
            colliderEventsReporter.triggerEnterSignal.AddListener(HandleTriggerEnter);
        }

        void OnDisable()
        {
            colliderEventsReporter.triggerEnterSignal.RemoveListener(HandleTriggerEnter);
        }

        public void MoveToWaypoint(MineCartWaypointBehaviour waypointBehaviour)
        {
            _waypointsQueue.Enqueue(waypointBehaviour);
            MoveToNextWaypoint();
        }

        void MoveToNextWaypoint()
        {
            if (_waypointsQueue.Count == 0) return;

            if(!_isMoving)
            {
                SetIsMoving(true);

                var nextWaypoint = _waypointsQueue.Dequeue();
                // The duration is the distance divided by SPEED, so every leg runs at 7 units per
                // second; a 14-unit leg takes 2 seconds.
                var durationInSeconds = (nextWaypoint.transform.position - transform.position).magnitude / SPEED;

                transform.DOMove(nextWaypoint.transform.position, durationInSeconds)
                   .OnComplete(() =>
                   {
                       SetIsMoving(false);
                       // Arrival is dispatched after the flag is cleared, so a handler that queues
                       // a move can start it at once. The call after it then picks up any leg
                       // still queued.
                       engine.MineCartArrivedAtWaypointSignal.Dispatch(nextWaypoint.data);
                       MoveToNextWaypoint();
                   });
            }
        }

        void HandleTriggerEnter(Collider2D otherCollider)
        {
            if(otherCollider.CompareTag(Tags.LIFTING_BALLOON))
            {
                var liftingBalloonCollider = otherCollider.GetComponent<LiftingBalloonColliderBehaviour>();
                if(liftingBalloonCollider)
                {
                    var liftingBalloon = liftingBalloonCollider.liftingBalloon;
                    engine.MineCartEnteredLiftingBalloon.Dispatch(liftingBalloon.data);
                }
            }
            else if(!otherCollider.CompareTag(Tags.MINE_CART))
            {
                var gridNode = otherCollider.GetComponent<GridNodeBehaviour>();
                if (gridNode)
                {
                    engine.MineCartBlockedByGridNodeSignal.Dispatch(gridNode.data);
                }
            }
        }
    }
}
