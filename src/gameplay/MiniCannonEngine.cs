/*
 * Turns mini cannon data into on-screen prefab instances and drives their animations, so callers
 * only ever pass MiniCannonData. CreateMiniCannon spawns a copy under this engine and links it to
 * the data, and every later call finds the instance through that link. Collision and activation
 * signals from each instance are re-dispatched through this engine's own two signals. Removal and
 * explosion both unlink the data and end by deactivating the instance. The shoot and explosion
 * preparation steps leave the link in place and return a Coroutine that callers can yield on.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using System.Collections;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Wrapper for the mini cannon, that just hides all the visual representation.
    /// </summary>
    public class MiniCannonEngine : BaseHexGridEngine, IMiniCannonEngine
    {
        /// <summary>
        /// The two outgoing signals are built here so they exist before any instance is created and
        /// its events are forwarded.
        /// </summary>
        public MiniCannonEngine ()
        {
            this.MiniCannonGridNodeCollisionSignal = new Signal<MiniCannonData, GridNodeData>();
            this.MiniCannonCollisionSignal = new Signal<MiniCannonData>();
        }

        /// <summary>
        /// SIGNALS
        /// </summary>
        public Signal<MiniCannonData, GridNodeData> MiniCannonGridNodeCollisionSignal { get; private set; }
        public Signal<MiniCannonData> MiniCannonCollisionSignal { get; private set; }

        /// <summary>
        /// INSPECTOR VARIABLES
        /// </summary>
        public MiniCannonBehaviour miniCannonPrefab;

        /// <summary>
        /// PUBLIC METHODS
        /// </summary>
        public void CreateMiniCannon (MiniCannonData miniCannonData, Vector3 position, Quaternion rotation)
        {
            // Instantiate prefab copy
            MiniCannonBehaviour miniCannonBehaviour = GameObject.Instantiate<MiniCannonBehaviour>(miniCannonPrefab, this.transform);
            // Position and rotation are applied as local values, so they are relative to this
            // engine's transform, the parent passed to Instantiate.
            miniCannonBehaviour.transform.localPosition = position;
            miniCannonBehaviour.transform.localRotation = rotation;

            //Attach Behaviour to Data
            BaseEngine.AttachBehaviourToData(miniCannonData, miniCannonBehaviour);

            // Setup visuals and set action
            miniCannonBehaviour.SetupVisualsAndTag(miniCannonData);

            // Connect to miniCannon signals
            miniCannonBehaviour.miniCannonGridNodeCollisionSignal.AddListener(this.HandleMiniCannonGridnodeCollisionSignal);
            // The behaviour's activation signal is routed to the handler that raises
            // MiniCannonCollisionSignal.
            miniCannonBehaviour.miniCannonActivationSignal.AddListener(this.HandleMiniCannonCollisionSignal);
        }

        //This is for loading mid level because references get lost when levels are serialized, need to set everything again.
        public void LoadMiniCannon(MiniCannonData miniCannonData)
        {
            //Get the behaviour again
            MiniCannonBehaviour miniCannonBehaviour = BaseEngine.GetBehaviourFromData<MiniCannonBehaviour>(miniCannonData);

            //Do this again
            miniCannonBehaviour.SetupVisualsAndTag(miniCannonData);
        }

        public void StartRemoveMiniCannonRoutine (MiniCannonData miniCannonData)
        {
            // No Coroutine is returned here, so callers cannot wait for the removal animation to
            // finish.
            this.StartCoroutine(this.RemoveMiniCannonRoutine(miniCannonData));
        }

        public Coroutine PrepareShootMiniCannon (MiniCannonData miniCannonData)
        {
            return this.StartCoroutine(this.PrepareShootMiniCannonRoutine(miniCannonData));
        }

        public Coroutine PrepareExplosionMiniCannon (MiniCannonData miniCannonData)
        {
            return this.StartCoroutine(this.PrepareExplodeMiniCannonAnimation(miniCannonData));
        }

        public Coroutine ExplodeMiniCannon (MiniCannonData miniCannonData)
        {
            return this.StartCoroutine(this.ExplodeMiniCannonRoutine(miniCannonData));
        }

        public Transform GetMiniCannonTransform (MiniCannonData miniCannonData)
        {

            MiniCannonBehaviour miniCannonBehaviour = BaseEngine.GetBehaviourFromData<MiniCannonBehaviour>(miniCannonData);
            // The lookup goes through the data link made in CreateMiniCannon, so it only resolves
            // while the data is still attached.
            return miniCannonBehaviour.transform;
        }

        /// <summary>
        /// PRIVATE METHODS
        /// </summary>
        IEnumerator RemoveMiniCannonRoutine (MiniCannonData miniCannonData)
        {
            // Get miniCannon behaviour and remove currentMiniCannon reference
            MiniCannonBehaviour miniCannonBehaviour = BaseEngine.DetachDataBehaviour<MiniCannonData, MiniCannonBehaviour>(miniCannonData);
            // Listeners are removed right after the data is unlinked, so no collision from this
            // cannon is forwarded while its removal animation plays.
            miniCannonBehaviour.miniCannonGridNodeCollisionSignal.RemoveListener(this.HandleMiniCannonGridnodeCollisionSignal);
            miniCannonBehaviour.miniCannonActivationSignal.RemoveListener(this.HandleMiniCannonCollisionSignal);

            yield return miniCannonBehaviour.StartRemoveAnimation();

            // Once the animation completes, the instance is deactivated rather than destroyed.
            miniCannonBehaviour.DeactivateGameObject();
        }

        IEnumerator PrepareShootMiniCannonRoutine (MiniCannonData miniCannonData)
        {
            // Get miniCannon behaviour
            MiniCannonBehaviour miniCannonBehaviour = BaseEngine.GetBehaviourFromData<MiniCannonBehaviour>(miniCannonData);

            // Remove bouncing
            miniCannonBehaviour.miniCannonGridNodeCollisionSignal.RemoveListener(this.HandleMiniCannonGridnodeCollisionSignal);
            // Unlike removal, the data stays linked here, so ExplodeMiniCannon or
            // GetMiniCannonTransform can still look the behaviour up afterwards.
            miniCannonBehaviour.miniCannonActivationSignal.RemoveListener(this.HandleMiniCannonCollisionSignal);

            // Perform shooting and waiting for real shoot
            yield return miniCannonBehaviour.PrepareShoot();

        }

        /// <summary>
        /// Only plays the preparation animation; the listeners stay connected and the data stays
        /// linked.
        /// </summary>
        IEnumerator PrepareExplodeMiniCannonAnimation (MiniCannonData miniCannonData)
        {

            // Get miniCannon behaviour
            MiniCannonBehaviour miniCannonBehaviour = BaseEngine.GetBehaviourFromData<MiniCannonBehaviour>(miniCannonData);

            yield return miniCannonBehaviour.StartPrepareExplodeAnimation();
        }

        IEnumerator ExplodeMiniCannonRoutine (MiniCannonData miniCannonData)
        {

            // Get miniCannon behaviour and remove currentMiniCannon reference
            MiniCannonBehaviour miniCannonBehaviour = BaseEngine.DetachDataBehaviour<MiniCannonData, MiniCannonBehaviour>(miniCannonData);

            // Start the actual exploding animation
            yield return miniCannonBehaviour.Explode();

            // The instance is deactivated only after the explode coroutine has finished.
            miniCannonBehaviour.DeactivateGameObject();
        }

        void HandleMiniCannonGridnodeCollisionSignal (MiniCannonData miniCannonData, GridNodeData gridNodeData)
        {

            // Pass it through
            this.MiniCannonGridNodeCollisionSignal.Dispatch(miniCannonData, gridNodeData);
        }

        void HandleMiniCannonCollisionSignal (MiniCannonData miniCannonData)
        {

            // Pass it through
            this.MiniCannonCollisionSignal.Dispatch(miniCannonData);
        }

    }
}
