/*
 * Spawns and animates pigeon houses on a hex grid, and moves one shared pigeon character between
 * them. CreateHouse instantiates a house, links it to its data through BaseEngine and joins it to
 * neighbouring bubbles. The other methods look the house up again from that data, so they need
 * CreateHouse to have run first for it. The pigeon sits under a house anchor while idle and is
 * moved back under this engine when its house is destroyed. The pigeon's throw event is passed on
 * through ThrowHingeSignal, carrying the pigeon's world position.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class PigeonHouseEngine : BaseHexGridEngine, IPigeonHouseEngine {
        public PigeonHouseBehaviour prefab;
        public PigeonHouseCharacterBehaviour pigeonCharacter;

        public PigeonHouseEngine() {
            // The signal is created here so that it is not null when Start subscribes to the
            // pigeon or when outside code listens to it.
            ThrowHingeSignal = new Signal<Vector2>();
        }

        public void SetupWithSpineCharacter(SpineCharacterWrapper spineCharacter) {
            pigeonCharacter.SetupWithSpineCharacter(spineCharacter);
        }

        public void CreateHouse(PigeonHouseData data, int gridX, int gridY) {
            GameObject behaviourObject = GameObject.Instantiate(prefab.gameObject);
            var houseBehaviour = behaviourObject.GetComponent<PigeonHouseBehaviour>();
            BaseEngine.AttachBehaviourToData(data, houseBehaviour);
            // Parenting with worldPositionStays false keeps the prefab's local values, and the
            // next line then sets the world position to the grid cell.
            behaviourObject.transform.SetParent(transform, false);
            behaviourObject.transform.position = _hexGrid.ToWorldPosition(new IntVector2(gridX, gridY));

            houseBehaviour.SetAmmoType(data.ammo);

            // Each list index is cast to PigeonHouseBubblePosition, so the list order must follow
            // the enum order; null entries are skipped in SetUpConnection.
            for (int i = 0; i < data.connectedBubbles.Count; i++) {
                SetUpConnection(houseBehaviour, (PigeonHouseBubblePosition)i, data.connectedBubbles[i]);
            }

            // This runs after positioning because it reads the house's final world y.
            data.PhysicsCullingInfo.Configure(houseBehaviour, houseBehaviour.transform.position.y);
        }

        public void DestroyJoints(PigeonHouseData pigeonHouseData, PigeonHouseBubblePosition position) {
            PigeonHouseBehaviour pigeonHouseBehaviour = BaseEngine.GetBehaviourFromData<PigeonHouseBehaviour>(pigeonHouseData);
            pigeonHouseBehaviour.DisconnectFrom(position);
        }

        public Coroutine DestroyHouse(PigeonHouseData data) {
            return StartCoroutine(DestroyHouseRoutine(data));
        }

        public Vector2 GetHousePosition(PigeonHouseData data) {
            return BaseEngine.GetBehaviourFromData<PigeonHouseBehaviour>(data).transform.position;
        }

        public void ActivatePigeonIdleAnimations(PigeonHouseData data) {
            PigeonHouseBehaviour houseBehaviour = BaseEngine.GetBehaviourFromData<PigeonHouseBehaviour>(data);
            // The pigeon keeps its world position when reparented, then zeroing localPosition
            // snaps it onto the anchor.
            pigeonCharacter.transform.SetParent(houseBehaviour.characterAnchor);
            pigeonCharacter.transform.localPosition = Vector3.zero;
            pigeonCharacter.PlayIdleAnimations();
        }

        public void PlayThrowHingeAnimation(bool toTheLeft) {
            // An x scale of 1 faces the pigeon left and -1 faces it right; y and z are kept
            // unchanged.
            pigeonCharacter.transform.localScale = new Vector3(toTheLeft ? 1 : -1,
                                                               pigeonCharacter.transform.localScale.y,
                                                               pigeonCharacter.transform.localScale.z);
            pigeonCharacter.PlayThrowAnimation();
        }

        public Coroutine FlyPigeonToNextHouse(PigeonHouseData data) {
            return StartCoroutine(FlyPigeonRoutine(data));
        }

        public void FlyPigeonOutOfTheScreen() {
            // A scale of -1 faces the pigeon right, which matches the +90 x move below.
            pigeonCharacter.transform.localScale = new Vector3(-1,
                                                               pigeonCharacter.transform.localScale.y,
                                                               pigeonCharacter.transform.localScale.z);

            // The pigeon moves 90 units right relative to where it is, over 2.6 seconds. The
            // WaitForCompletion result is not yielded, so this call returns at once.
            TweenFactory.GameplaySequence().SetAutoKill(true)
                        .Insert(0.0f, pigeonCharacter.transform.DOMoveX(90, 2.6f).SetRelative(true).SetEase(Ease.InSine))
                        .WaitForCompletion();
        }

        public Signal<Vector2> ThrowHingeSignal { get; private set; }

        void Start() {
            pigeonCharacter.pigeonThrowsHingeSignal.AddListener(HandlePigeonThrowSignal);
        }

        void HandlePigeonThrowSignal() {
            ThrowHingeSignal.Dispatch(pigeonCharacter.transform.position);
        }

        private IEnumerator FlyPigeonRoutine(PigeonHouseData data) {
            var houseBehaviour = BaseEngine.GetBehaviourFromData<PigeonHouseBehaviour>(data);
            Vector3 direction = houseBehaviour.characterAnchor.position - pigeonCharacter.transform.position;
            // For example, with the anchor at x=2 and the pigeon at x=5, direction.x is -3, so the
            // scale is 1 and the pigeon faces left.
            pigeonCharacter.transform.localScale = new Vector3(direction.x < 0 ? 1 : -1,
                                                               pigeonCharacter.transform.localScale.y,
                                                               pigeonCharacter.transform.localScale.z);

            // The target is the anchor position at the start of the move. The pigeon is not
            // reparented here; ActivatePigeonIdleAnimations does that.
            yield return TweenFactory.GameplaySequence().SetAutoKill(true)
                                     .Insert(0.0f, pigeonCharacter.transform.DOMove(houseBehaviour.characterAnchor.position, 1).SetEase(Ease.InSine))
                                     .WaitForCompletion();
        }

        private IEnumerator DestroyHouseRoutine(PigeonHouseData data) {
            // The pigeon keeps its on-screen position while leaving the house hierarchy, which is
            // deactivated at the end of this routine.
            pigeonCharacter.transform.SetParent(transform, true);
            pigeonCharacter.transform.rotation = Quaternion.identity;
            pigeonCharacter.PlayFly();

            // Culling links and the collider are turned off before the destruction animation, so
            // the house stops interacting while it plays.
            data.PhysicsCullingInfo.Disconnect();
            var behaviour = BaseEngine.GetBehaviourFromData<PigeonHouseBehaviour>(data);
            behaviour.houseCollider.enabled = false;
            yield return behaviour.visualBehaviour.PlayDestruction();
            // The data link is removed and the object is deactivated, not destroyed.
            BaseEngine.DetachDataBehaviour<PigeonHouseData, PigeonHouseBehaviour>(data).DeactivateGameObject();
        }

        /// <summary>
        /// Culling infos are linked in both directions, and only when the bubble's node has one.
        /// </summary>
        private static void SetUpConnection(PigeonHouseBehaviour pigeonHouseBehaviour, PigeonHouseBubblePosition position, BubbleData data) {
            if (data != null) {
                pigeonHouseBehaviour.ConnectTo(position, BaseEngine.GetBehaviourFromData<GridNodeBehaviour>(data.GridNodeData));
                if (data.GridNodeData.PhysicsCullingInfo != null) {
                    pigeonHouseBehaviour.data.PhysicsCullingInfo.AddConnectedObject(data.GridNodeData.PhysicsCullingInfo);
                    data.GridNodeData.PhysicsCullingInfo.AddConnectedObject(pigeonHouseBehaviour.data.PhysicsCullingInfo);
                }
            }
        }
    }
}
