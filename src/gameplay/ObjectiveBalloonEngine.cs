/*
 * Spawns the objective balloon prefab under this engine, links it to its data and re-broadcasts
 * its sensor and height events as this engine's signals. Most methods reach the balloon by looking
 * up the behaviour from its data. The parameterless position, teleport and force methods instead
 * use the reference kept by the latest Setup call, so Setup must run first.
 * ApplyForceToObjectiveBalloonInArea pushes the balloon only when a circular area touches its
 * collider.
 */
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Wrapper for the objectivebabblon, that just hides all the visual representation.
    /// </summary>
    public class ObjectiveBalloonEngine : BaseHexGridEngine, IObjectiveBalloonEngine
    {
        /// <summary>
        /// INSPECTOR VARIABLES
        /// </summary>
        public GameObject balloonPrefab;

        /// <summary>
        /// SIGNALS
        /// </summary>
        public Signal<GridNodeData, ObjectiveBalloonData> GridNodePassedBalloon { get; private set; }
        public Signal<BreakableBouncerData, ObjectiveBalloonData> BreakableBouncerPassedBalloon { get; private set; }
        public Signal<ObjectiveBalloonData, float> BalloonReachedNewHeight { get; private set; }

        /// <summary>
        /// PRIVATE VARIABLES
        /// </summary>
        ObjectiveBalloonBehaviour _balloon;

	    public ObjectiveBalloonEngine ()
        {
            this.GridNodePassedBalloon = new Signal<GridNodeData, ObjectiveBalloonData>();
            this.BreakableBouncerPassedBalloon = new Signal<BreakableBouncerData, ObjectiveBalloonData>();
            this.BalloonReachedNewHeight = new Signal<ObjectiveBalloonData, float>();
        }

        /// <summary>
        /// PUBLIC METHODS
        /// </summary>
        public void ShowSideFlameEffect(ObjectiveBalloonData balloonData)
        {
            ObjectiveBalloonBehaviour objectiveBalloonbehaviour = BaseEngine.GetBehaviourFromData<ObjectiveBalloonBehaviour>(balloonData);
            objectiveBalloonbehaviour.PlaySideFlameEffect();
        }

        public void Setup(SetupBalloonVO balloonVo)
        {
			var balloonData = balloonVo.balloonData;
			Vector3 localPos = balloonVo.transformConfig.pos.ToVector3();
            GameObject balloonInstance = GameObject.Instantiate<GameObject>(balloonPrefab);
            // Parenting after instantiation keeps the world position, so the configured position
            // is set next as a local position relative to this engine.
            balloonInstance.transform.parent = this.transform;
            balloonInstance.transform.localPosition = localPos;
            ObjectiveBalloonBehaviour balloonBehaviour = balloonInstance.GetComponent<ObjectiveBalloonBehaviour>();
			BaseEngine.AttachBehaviourToData(balloonData, balloonBehaviour);
            // Each Setup overwrites this reference, so the parameterless methods act on the most
            // recently set-up balloon.
            this._balloon = balloonBehaviour;

            // Connect to signals to be able to forward them
            balloonBehaviour.gridNodeEnterBottomSensorSignal.AddListener(this.HandleGridNodeEntersBalloonBottomSensor);
            balloonBehaviour.breakableBouncerEnterBottomSensorSignal.AddListener(this.HandleBreakableBouncerEnterBalloonBottomSensor);
            balloonBehaviour.balloonReachedNewHeightSignal.AddListener(this.HandleBalloonReachedNewHeight);

        }

        public void EscapeLevelBottom(ObjectiveBalloonData objectiveBalloon)
        {
            ObjectiveBalloonBehaviour objectiveBalloonBehaviour = BaseEngine.GetBehaviourFromData<ObjectiveBalloonBehaviour>(objectiveBalloon);
            objectiveBalloonBehaviour.KeepCurrentHeightAtAnyCost();
        }

        public Vector3 GetBalloonPosition (ObjectiveBalloonData objectiveBalloonData)
        {
            ObjectiveBalloonBehaviour objectiveBalloonBehaviour =
                BaseEngine.GetBehaviourFromData<ObjectiveBalloonBehaviour>(objectiveBalloonData);
            // Returns the local position, relative to this engine, unlike the parameterless
            // overload below, which returns the world position.
            return objectiveBalloonBehaviour.transform.localPosition;
        }

        public Vector3 GetBalloonPosition ()
        {
            return _balloon.transform.position;
        }

        public void TeleportBallonTo (float height)
        {
            // Only the world y value changes; x and z are copied from the current position.
            Vector3 position = _balloon.transform.position;
            position.y = height;
            _balloon.transform.position = position;
        }

        /// <summary>
        /// PRIVATE METHODS
        /// </summary>
        void HandleGridNodeEntersBalloonBottomSensor (GridNodeData gridNodeData, ObjectiveBalloonData balloonData)
        {
            this.GridNodePassedBalloon.Dispatch(gridNodeData, balloonData);
        }

        void HandleBreakableBouncerEnterBalloonBottomSensor (BreakableBouncerData data, ObjectiveBalloonData balloonData)
        {
            this.BreakableBouncerPassedBalloon.Dispatch(data, balloonData);
        }

        void HandleBalloonReachedNewHeight (ObjectiveBalloonBehaviour balloon, float height)
        {
            // The behaviour's data is sent instead of the behaviour itself, so listeners receive
            // ObjectiveBalloonData like the other two signals.
            this.BalloonReachedNewHeight.Dispatch(balloon.data, height);
        }

        /// <summary>
        /// Value bundle read by Setup: the data to link and the config whose pos becomes the
        /// balloon's local position.
        /// </summary>
        public struct SetupBalloonVO
        {
            public ObjectiveBalloonData balloonData;
            public TransformConfig transformConfig;
        }

        public void ApplyForceToObjectiveBalloonInArea (CircularAreaVO circle, Vector2 force)
        {
            float balloonRadius = _balloon.circleCollider.radius;
            // Assigning the Vector3 position to a Vector2 drops z, so the test runs in the x-y
            // plane.
            Vector2 balloonCenter = _balloon.transform.position;
            // The overlap test compares the distance between centres with the sum of the radii.
            // For example, an area of radius 2 at (0,0) and a balloon of radius 0.5 at (2.4,0)
            // give 2.4 <= 2.5, so the impulse is applied, while a balloon at (2.6,0) is left
            // alone.
            if ((circle.center - balloonCenter).magnitude <= circle.radius + balloonRadius) {
                _balloon.topBalloonRigidBody.AddForce(force, ForceMode2D.Impulse);
            }
        }
    }
}
