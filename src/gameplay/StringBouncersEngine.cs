/*
 * Builds and tears down the views for string bouncer pins and connections. Pins are instantiated
 * from a prefab, named with their id, placed under the engine at their position and bound to their
 * data. Connections are bound and then stretched between the views of their two pins, so both pins
 * must be created first. Destroying either kind unbinds the view from its data, plays a removal
 * animation on its sprite through an animator found in Start, and deactivates the object.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class StringBouncersEngine : BaseHexGridEngine, IStringBouncersEngine
    {
        /// <summary>
        /// This is found once in Start; a destroy call made before Start would find it unset.
        /// </summary>
        private SpriteRemovalAnimatorBehaviour _spriteRemovalAnimator;
        
        public StringBouncersPrefabs prefabs;
        
        /// <summary>
        /// Bundles the data, id and local position needed to create one pin.
        /// </summary>
        public struct CreateBouncerVO
        {
            public StringBouncerData data;
            public int id;
            public int referenceId;
            public Vec2 position;

            public CreateBouncerVO(StringBouncerData data, int id, int referenceId, Vec2 position)
            {
                this.data = data;
                this.id = id;
                this.referenceId = referenceId;
                this.position = position;
            }
        }

        private void Start()
        {
            _spriteRemovalAnimator = SpriteRemovalAnimatorBehaviour.FindInstance();
        }

        public void CreateBouncer(CreateBouncerVO bouncer)
        {
            StringBouncerBehaviour bouncerBehaviour = prefabs.InstantiatePin();
            bouncerBehaviour.name = "StringBouncer" + bouncer.id;
            // SetParent keeps the world position by default, but the local position is set on the
            // next line, so the pin ends at the given position in the engine's space.
            bouncerBehaviour.transform.SetParent(transform);
            bouncerBehaviour.transform.localPosition = bouncer.position.ToVector3();
            BaseEngine.AttachBehaviourToData<StringBouncerBehaviour, StringBouncerData>(bouncer.data, bouncerBehaviour);
        }

        public void CreateConnection(StringBouncerConnectionData connection)
        {
            StringBouncerConnectionBehaviour connectionBehaviour = prefabs.InstantiateConnection();

            // Connect needs both pin views, so CreateBouncer must already have run for node1 and
            // node2.
            BaseEngine.AttachBehaviourToData<StringBouncerConnectionBehaviour, StringBouncerConnectionData>(connection, connectionBehaviour);
            
            StringBouncerBehaviour node1 = BaseEngine.GetBehaviourFromData<StringBouncerBehaviour>(connection.node1);
            StringBouncerBehaviour node2 = BaseEngine.GetBehaviourFromData<StringBouncerBehaviour>(connection.node2);
            connectionBehaviour.Connect(node1, node2);
        }
        
        public void DestroyBouncer(StringBouncerData stringBouncerData)
        {
            // Detaching returns the view that was bound, which is then animated and deactivated
            // rather than destroyed.
            StringBouncerBehaviour behaviour = BaseEngine.DetachDataBehaviour<StringBouncerData, StringBouncerBehaviour>(stringBouncerData);
            _spriteRemovalAnimator.PlayRemovalAnimation(behaviour.spriteRenderer);
            behaviour.DeactivateGameObject();
        }

        public void DestroyConnection(StringBouncerConnectionData stringBouncerConnectionData)
        {
            StringBouncerConnectionBehaviour behaviour = BaseEngine.DetachDataBehaviour<StringBouncerConnectionData, StringBouncerConnectionBehaviour>(stringBouncerConnectionData);
            _spriteRemovalAnimator.PlayRemovalAnimation(behaviour.spriteRenderer);
            behaviour.DeactivateGameObject();
        }
    }
}
