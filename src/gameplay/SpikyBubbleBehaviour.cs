/*
 * Drives the visible spikes and spike contact checks of one spiky bubble. Whenever the data's
 * isActive flips, it tweens the spikes out or in and switches the pre-collider to match. On every
 * physics step while active, it checks the cached neighbours. It signals each on-screen,
 * weak-connecting, connected neighbour that lies outside all safe sectors. The engine calls
 * ConnectToGridNode and then AddNeighbourBehaviour once per adjacent node. Destroy drops listeners
 * and references before the engine detaches the behaviour.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class SpikyBubbleBehaviour : DataBehaviour<SpikyBubbleData>
    {
        public SpriteRenderer spriteRenderer;
        public CircleCollider2D spikesPreCollider;
        public ColliderEventsReporter ColliderEventsReporter;

        public List<GameObject> spikes;

        /// <summary>
        /// The engine uses this as the overlap radius when spikes activate.
        /// </summary>
        public float SpikeRadius => GetComponent<CircleCollider2D>().radius;

        private GridNodeBehaviour _gridNodeBehaviour;
        /// <summary>
        /// This is the last state applied to the visuals. It is compared with data.isActive to
        /// detect a transition.
        /// </summary>
        private bool _isActive;
        private List<GridNodeBehaviour> _cachedNeighbours = new List<GridNodeBehaviour>();

        public Signal<GridNodeBehaviour> SpikesTouchedWeakNeighbourSignal = new Signal<GridNodeBehaviour> ();

        public void ConnectToGridNode (GridNodeBehaviour gridNodeBehaviour)
        {
            _gridNodeBehaviour = gridNodeBehaviour;
            // The cached state starts as the opposite of the data, so the UpdateFromData call
            // below sees a change and animates into the initial state.
            _isActive = !data.isActive;
            UpdateFromData (data);
        }

        public void AddNeighbourBehaviour (GridNodeBehaviour neighbour)
        {
            _cachedNeighbours.Add (neighbour);
        }

        public void Destroy ()
        {
            // This also removes the lambdas the engine added. With _gridNodeBehaviour set to null,
            // the FixedUpdate check stops doing anything.
            ColliderEventsReporter.triggerEnterSignal.RemoveAllListeners ();
            SpikesTouchedWeakNeighbourSignal.RemoveAllListeners ();
            _cachedNeighbours.Clear ();
            _gridNodeBehaviour = null;
        }

        public void UpdateFromData (SpikyBubbleData data)
        {
            // Only a transition starts an animation. Applying the same state again just sets the
            // collider again.
            if (_isActive && !data.isActive)
            {
                StartCoroutine (AnimateHideSpikes ());
            }
            else if (!_isActive && data.isActive)
            {
                StartCoroutine (AnimateShowSpikes ());
            }
            spikesPreCollider.enabled = data.isActive;
            _isActive = data.isActive;
        }

        private IEnumerator AnimateShowSpikes ()
        {
            Sequence animSequence = null;
            
            foreach (var spike in spikes)
            {
                // Each spike gets its own sequence, and only the last one is kept and awaited.
                // They all start at time 0 with the same 0.4 second length, so they finish
                // together.
                animSequence = TweenFactory.GameplaySequence().SetAutoKill (true).Insert (0,
                    spike.transform.DOLocalMove (Vector3.zero, 0.40f).SetRelative (false).SetEase (Ease.OutElastic, 0.2f));
            }

            if (animSequence != null)
            {
                yield return animSequence.WaitForCompletion ();
            }
        }

        private IEnumerator AnimateHideSpikes ()
        {
            Sequence animSequence = null;
            foreach (var spike in spikes)
            {
                // The hidden spot is 0.5 units opposite the spike's own up axis, taken from its
                // local rotation.
                var offsetDirection = spike.transform.localRotation * Vector3.up * -0.5f;
                animSequence = TweenFactory.GameplaySequence().SetAutoKill (true).Insert (0,
                    spike.transform.DOLocalMove (offsetDirection, 0.2f).SetRelative (false).SetEase (Ease.InSine));
            }
            if (animSequence != null)
            {
                yield return animSequence.WaitForCompletion ();
            }
        }

        private void FixedUpdate ()
        {
            CheckSpikeCollisionsWithNeighbours ();
        }

        private void CheckSpikeCollisionsWithNeighbours ()
        {
            // This runs every physics step, but only while the spikes are out, the node is
            // attached and its rigidbody is simulated.
            if (_isActive &&
                _gridNodeBehaviour != null &&
                _gridNodeBehaviour.rigidbody2DHere.simulated)
            {
                for (int i = 0; i < _cachedNeighbours.Count; i++)
                {
                    var neighbour = _cachedNeighbours [i];

                    if (neighbour != null &&
                        neighbour.data != null &&
                        neighbour.data.isOnScreen &&
                        neighbour.data.isWeakConnecting &&
                        neighbour.data.IsConnectedToOtherNodes &&
                        IsNeighbourOnSpikySide (neighbour))
                    {
                        // A neighbour is dispatched again on every physics step for as long as all
                        // these conditions hold.
                        SpikesTouchedWeakNeighbourSignal.Dispatch (neighbour);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false if the neighbour's direction, in the bubble's local frame, is within 60
        /// degrees of any safe side. Otherwise it returns true, including when SafeSides is empty.
        /// Example: with a safe side at 90, a neighbour at 140 is 50 degrees away, so it is safe. A
        /// neighbour at 160 is 70 degrees away, so the next safe side is tried.
        /// </summary>
        public bool IsNeighbourOnSpikySide (GridNodeBehaviour neighbour)
        {
            //Check that neighbour is not located between spike sides
            for (int j = 0; j < data.SafeSides.Count; j++)
            {
                // Safe sides are stored relative to the bubble, so the live direction is brought
                // into the bubble's own frame before comparing.
                var safeAngle = data.SafeSides [j];

                var relativePosition = neighbour.transform.position - transform.position;
                relativePosition = transform.InverseTransformDirection (relativePosition);
                var relativePositionAngle = Mathf.Atan2 (relativePosition.y, relativePosition.x) * Mathf.Rad2Deg;
                // DeltaAngle wraps the difference, so 170 and -170 are 20 degrees apart, not 340.
                var absoluteAngleDiff = Mathf.Abs (Mathf.DeltaAngle (safeAngle, relativePositionAngle));

                if (absoluteAngleDiff < 60f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
