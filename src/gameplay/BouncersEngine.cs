/*
 * Builds and removes the scene objects for bouncers, string bouncer pins and their connections.
 * Each Create method clones a prefab, parents it under this engine and binds it to the given data
 * with AttachBehaviourToData, and later calls find the object again from that data. Each Destroy
 * method detaches the object, hands its sprite to the removal animator and deactivates it. The
 * animator is looked up once in Start, so the Destroy calls depend on Start having run.
 */
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;
using Object = UnityEngine.Object;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class BouncersEngine : BaseHexGridEngine, IBouncersEngine {
        //-- Properties -----------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Properties
		
        public BouncersPrefabs prefabs;

        /// <summary>
        /// Input for CreateBouncer: config supplies the type, id and transform, and data receives
        /// the new behaviour.
        /// </summary>
        public struct CreateBouncerVO {
            public BouncerConfig config;
            public BouncerData data;

            public CreateBouncerVO (BouncerConfig config, BouncerData data) {
                this.config = config;
                this.data = data;
            }
        }

        /// <summary>
        /// Input for CreateStringBouncer: id names the object, and position becomes its local
        /// position under the engine.
        /// </summary>
        public struct CreateStringBouncerVO {
            public StringBouncerData data;
            public int id;
            public int referenceId;
            public Vec2 position;

            public CreateStringBouncerVO(StringBouncerData data, int id, int referenceId, Vec2 position) {
                this.data = data;
                this.id = id;
                this.referenceId = referenceId;
                this.position = position;
            }
        }

        #endregion


        //-- Methods --------------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Methods

        SpriteRemovalAnimatorBehaviour _spriteRemovalAnimator;
        private void Start()
        {
            // Found once by type in the scene and shared by all three Destroy methods.
            _spriteRemovalAnimator = FindObjectOfType<SpriteRemovalAnimatorBehaviour>();
            if(!_spriteRemovalAnimator){
                SBDebug.LogError ("Could not find SpriteRemovalAnimatorBehaviour.", null);
            }
        }


        public void CreateBouncer(CreateBouncerVO bouncer) {

            var instance = prefabs.Instantiate(bouncer.config.type);

			instance.transform.SetParent(transform);
			// Example: a Round bouncer with id 7 is named "BouncerRound7", because the enum's name
			// is concatenated.
			instance.name = "Bouncer" + bouncer.config.type + bouncer.config.id;

            

			bouncer.config.transform.ApplyTo(instance.transform);
                        
            var behaviour = instance.GetComponent<BouncerBehaviour>();
            AttachBehaviourToData(bouncer.data, behaviour);
        }

        public void CreateStringBouncer(CreateStringBouncerVO bouncer) {
            var instance = prefabs.InstantiateStringBouncerPin();

            instance.name = "StringBouncer" + bouncer.id;
            
            instance.transform.SetParent(transform);

            // Set after SetParent, so the position is relative to the engine's transform.
            instance.transform.localPosition = bouncer.position.ToVector3();

            AttachBehaviourToData(bouncer.data, instance);
        }

        public void CreateStringBouncerConnection(StringBouncerConnectionData connection) {
            var connectionInstance = prefabs.InstantiateStringBouncerConnection();
            
            AttachBehaviourToData(connection, connectionInstance);
            // Both end pins are looked up through node1 and node2, so they are expected to be
            // created and still attached before their connection is created.
            connectionInstance.Connect(GetBehaviourFromData<StringBouncerBehaviour>(connection.node1), GetBehaviourFromData<StringBouncerBehaviour>(connection.node2));
        }

        public void DestroyBouncer(BouncerData bouncerData) {
            // Detaches first, then animates the sprite of the returned behaviour and deactivates
            // it; pins and connections follow the same order.
            var bouncer = DetachDataBehaviour<BouncerData, BouncerBehaviour>(bouncerData);
            _spriteRemovalAnimator.PlayRemovalAnimation(bouncer.spriteRenderer);
            bouncer.DeactivateGameObject();
        }

        public void DestroyStringBouncer(StringBouncerData stringBouncerData) {
            var bouncer = DetachDataBehaviour<StringBouncerData, StringBouncerBehaviour>(stringBouncerData);
            _spriteRemovalAnimator.PlayRemovalAnimation(bouncer.spriteRenderer);
            bouncer.DeactivateGameObject();
        }

        public void DestroyStringBouncerConnection(StringBouncerConnectionData stringBouncerConnectionData) {
            var connection = DetachDataBehaviour<StringBouncerConnectionData, StringBouncerConnectionBehaviour>(stringBouncerConnectionData);
            _spriteRemovalAnimator.PlayRemovalAnimation(connection.spriteRenderer);
            connection.DeactivateGameObject();
        }

        /// <summary>
        /// Returns the world position, not the local one.
        /// </summary>
        public Vector3 GetBouncerPosition(BouncerData bouncerData) {
            var bouncerBehaviour = GetBehaviourFromData<BouncerBehaviour>(bouncerData);
            return bouncerBehaviour.transform.position;
        }

        public void StartReactiveBouncerPulseAnimation(BouncerData bouncerData) {
            var bouncerBehaviour = GetBehaviourFromData<BouncerBehaviour>(bouncerData);
            // Punches the scale by up to 0.2 on each axis over 0.3 s and then returns to the
            // original scale.
            bouncerBehaviour.transform.DOPunchScale(Vector3.one * 0.2f, 0.3f);
        }

        /// <summary>
        /// The larger scale axis is used, so a stretched bouncer counts as the circle that encloses
        /// it.
        /// </summary>
        public float GetRadiusOfReactiveBouncer(BouncerData bouncerData) {
            var bouncerBehaviour = GetBehaviourFromData<BouncerBehaviour>(bouncerData);
            var circleCollider = bouncerBehaviour.GetComponent<CircleCollider2D>();
            // Example: a collider radius of 0.5 with scale (2, 1) gives 1.0; the z scale is
            // ignored.
            return circleCollider.radius * Mathf.Max(bouncerBehaviour.transform.localScale.x, bouncerBehaviour.transform.localScale.y);
        }
        #endregion
    }
}
