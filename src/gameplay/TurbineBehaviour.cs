/*
 * Drives the physics and visuals of a turbine attached to a bubble. ConnectBubble rotates the
 * turbine, copies duration and force from its data and joins it to the bubble with a hinge, adding
 * two distance joints to a clogging bubble when the connection is weak. LaunchTurbine removes
 * those distance joints and starts a coroutine that pushes the turbine every fixed step while the
 * flame shows. Disconnect removes the joints and stops any flight. Flame trigger callbacks set a
 * balloon rigidbody, which gets the opposite push while it is inside the flame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class TurbineBehaviour : DataBehaviour<TurbineData>
    {
        public Rigidbody2D rigidbody2DHere;
        public TurbineFlameTrigger turbineFlameTrigger;
        public ParticleSystem fireParticles;

        /// <summary>
        /// Replaces _flyingForce once OnTurbineFall is called.
        /// </summary>
        public float forceWhileFalling = 80f;

        public SpriteRenderer turbineRenderer;
        public Sprite         turbineOn;
        public Sprite         turbineOff;

        /// <summary>
        /// Defaults that ConnectBubble overwrites from data. _fireDuration also holds the remaining
        /// burn time after an interrupted flight.
        /// </summary>
        float                _fireDuration = 3.5f;
        float                _flyingForce  = 400;
        /// <summary>
        /// Non-null only while a flight is pending or running; it blocks a second launch and lets
        /// Disconnect stop the flight.
        /// </summary>
        IEnumerator          _flyingCoroutine;
        HingeJoint2D         _hingeJoint;
        /// <summary>
        /// Set while an objective balloon is inside the flame trigger; this body gets the opposite
        /// push.
        /// </summary>
        Rigidbody2D          _objectiveBallonRigidbody;
        readonly List<DistanceJoint2D> _distanceJointsToCloggingGridNode = new List<DistanceJoint2D>();

        public void ConnectBubble(GridNodeBehaviour bubbleBehaviour)
        {
            UpdateMuzzleRotation();

            turbineRenderer.sprite = turbineOff;

            // A second connect throws, but only after the muzzle rotation and sprite have already
            // been updated.
            if (_hingeJoint != null)
            {
                throw new UnityException("Trying to connect to a turbine twice");
            }

            _fireDuration = data.duration;
            _flyingForce = data.force;

            var rigidbody2Dother = bubbleBehaviour.rigidbody2DHere;
            _hingeJoint = gameObject.AddComponent<HingeJoint2D>();
            _hingeJoint.connectedBody = rigidbody2Dother;
            _hingeJoint.autoConfigureConnectedAnchor = false;
            _hingeJoint.enableCollision = false;
            // Zero-width limits lock the hinge angle. They are on only for strong connections, so
            // a weak-connected turbine can swing until FlyingRoutine turns limits on.
            _hingeJoint.limits = new JointAngleLimits2D() {min = 0, max = 0};
            _hingeJoint.useLimits = !data.connectedGridNode.isWeakConnecting;
        }

        public void ConnectBubble(GridNodeBehaviour bubbleBehaviour, GridNodeBehaviour cloggingBubble)
        {
            ConnectBubble(bubbleBehaviour);

            if (data.connectedGridNode.isWeakConnecting)
            {
                var relativeAnchorPoints = new[]
                {
                    new Vector2(0.4f, 0.2f),
                    new Vector2(0.4f, -0.2f)
                };

                for (int i = 0; i < relativeAnchorPoints.Length; i++)
                {
                    var distanceJointToCloggingBubble = gameObject.AddComponent<DistanceJoint2D>();
                    _distanceJointsToCloggingGridNode.Add(distanceJointToCloggingBubble);
                    distanceJointToCloggingBubble.connectedBody = cloggingBubble.rigidbody2DHere;
                    // Each offset is rotated by the turbine's current rotation, which
                    // UpdateMuzzleRotation set during the ConnectBubble call above.
                    distanceJointToCloggingBubble.anchor = transform.rotation * relativeAnchorPoints[i];
                }
            }
        }

        public void Disconnect()
        {
            if (_hingeJoint != null)
            {
                Destroy(_hingeJoint);
                _hingeJoint = null;
            }

            CleanUpDistanceJointsToCloggingGridNode();

            // OnFlyingEnd is called here because a stopped coroutine never reaches its own ending
            // code.
            if (_flyingCoroutine != null)
            {
                StopCoroutine(_flyingCoroutine);
                _flyingCoroutine = null;
                OnFlyingEnd();
            }
        }

        public void LaunchTurbine(float delay)
        {
            // The distance joints to the clogging bubble are removed before the flight starts, so
            // the hinge alone holds the turbine.
            CleanUpDistanceJointsToCloggingGridNode();

            if (_flyingCoroutine == null)
            {
                _flyingCoroutine = FlyingRoutine(delay);
                StartCoroutine(_flyingCoroutine);
            }
            else
            {
                // A second launch while a flight is pending or running is logged and ignored.
                SBDebug.LogError("Turbine got unclogged twice");
            }
        }

        public void OnObjectiveBalloonEnteredFlame(Rigidbody2D objectiveBallonRigidbody)
        {
            _objectiveBallonRigidbody = objectiveBallonRigidbody;
        }

        public void OnObjectiveBalloonExitedFlame()
        {
            _objectiveBallonRigidbody = null;
        }

        public void OnTurbineFall()
        {
            _flyingForce = forceWhileFalling;
        }

        IEnumerator FlyingRoutine(float delay)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            OnFlyingStart();
            // _hingeJoint is dereferenced here, so the turbine must still be connected when the
            // delay ends; Disconnect during the delay stops the coroutine before it gets here.
            _hingeJoint.useLimits = true;
            float duration = 0;
            bool isInterrupted = false;
            // A negative _fireDuration makes the flight run until the connected node becomes
            // covered.
            while (duration < _fireDuration || _fireDuration < 0)
            {
                if (data.connectedGridNode.IsCovered)
                {
                    // Keeps the remaining burn time; for example, 3.5 with 1.2 elapsed leaves 2.3
                    // for a later launch.
                    _fireDuration -= duration;
                    isInterrupted = true;
                    break;
                }

                Vector3 direction = -transform.right;
                rigidbody2DHere.AddForce(direction * _flyingForce, ForceMode2D.Force);
                if (_objectiveBallonRigidbody)
                {
                    _objectiveBallonRigidbody.AddForce(transform.right * _flyingForce, ForceMode2D.Force);
                }

                // Time advances by one fixed step per loop because the routine resumes once per
                // WaitForFixedUpdate.
                duration += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate();
            }

            if (!isInterrupted)
            {
                // A flight that ran its full duration leaves no burn time, so a later launch plays
                // its start effects but applies no force.
                _fireDuration = 0f;
            }

            _flyingCoroutine = null;
            OnFlyingEnd();
        }

        void UpdateMuzzleRotation()
        {
            TurbineRotationType turbineType = data.turbineType;
            // Each rotation type step is 60 degrees; for example, a value of 2 gives 120 degrees
            // around Z.
            float angle = (int) turbineType * 60f;
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }

        void ActivateTurbineFire()
        {
            turbineFlameTrigger.gameObject.SetActive(true);
            // Clearing before Play restarts the particles from empty.
            fireParticles.Clear(true);
            fireParticles.Play(true);
        }

        void DeactivateTurbineFire()
        {
            turbineFlameTrigger.gameObject.SetActive(false);
            fireParticles.Stop(true);
        }

        /// <summary>
        /// Also runs from Disconnect and LaunchTurbine; with no joints, the loop does nothing.
        /// </summary>
        void CleanUpDistanceJointsToCloggingGridNode()
        {
            for (int i = 0; i < _distanceJointsToCloggingGridNode.Count; i++)
            {
                Destroy(_distanceJointsToCloggingGridNode[i]);
            }

            _distanceJointsToCloggingGridNode.Clear();
        }

        void OnFlyingStart()
        {
            ActivateTurbineFire();
            turbineRenderer.sprite = turbineOn;
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.GP_TURBINE_BUBBLES);
        }

        void OnFlyingEnd()
        {
            DeactivateTurbineFire();
            turbineRenderer.sprite = turbineOff;
        }

        public void SetAppearanceActive(bool active)
        {
            turbineRenderer.gameObject.SetActive(active);
        }
    }
}
