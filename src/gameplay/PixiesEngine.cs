/*
 * Drives the visual side of pixies: it creates a pixie behaviour bound to a bubble, detaches it,
 * and flies it between two view-clamped points. It also removes the pixie after its remove
 * animation. Separately, it spawns pooled glow effects over a group of bubbles. Each glow follows
 * its bubble and goes back to the pool when its fade-in and scale-up sequence ends. The board-size
 * helper found in Awake is what FlyThroughTarget uses for clamping.
 */
using DG.Tweening;
using fenlevio.foundation;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace fenlevio.gameplay {
    /// <summary>
    /// A glow that follows a bubble behaviour's position each frame until the target is gone or its
    /// data is null.
    /// </summary>
    public class PixieGlowEffectBehaviour : MonoBehaviour {
        public SpriteRenderer glowImage;
        private BubbleBehaviour _targetBehaviour;

        public void SetTarget(BubbleBehaviour targetBehaviour) => this._targetBehaviour = targetBehaviour;

        public Sequence GetGlowInSequence() {
            return TweenFactory.GameplaySequence()
                        .Insert(0.0f, glowImage.DOFade(0.0f, 0.7f).From())
                        .Insert(0.0f, transform.DOScale(2.0f, 0.7f));
        }

        private void Update() {

            if (_targetBehaviour != null && _targetBehaviour.data != null)
                transform.position = _targetBehaviour.transform.position;
            else
                _targetBehaviour = null;
        }
    }

    public class PixiesEngine : BaseHexGridEngine, IPixiesEngine {

        public PixieBehaviour pixiePrefab;
        public PixiesGlowEffectPool pixieGlowEffectPool;

        private GameBoardSizeHelper _gameBoardSizeHelper;

        protected void Awake() {
            _gameBoardSizeHelper = FindObjectOfType<GameBoardSizeHelper>();
        }


        public void CreatePixie(PixieData pixieData, BubbleData bubbleData) {
            BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubbleData);
            PixieBehaviour pixieBehaviour = GameObjectHelper.Instantiate(pixiePrefab, transform, true);
            pixieBehaviour.ConnectBubble(bubbleBehaviour);
            pixieBehaviour.SetupInBubbleAnimation();
            AttachBehaviourToData(pixieData, pixieBehaviour);
            // Culling info is configured with the pixie's starting height.
            pixieData.PhysicsCullingInfo.Configure(pixieBehaviour, pixieBehaviour.transform.position.y);
        }

        public void DestroyPixie(PixieData pixieData) {
            StartCoroutine(RemovePixieRoutine(pixieData));
        }

        private static IEnumerator RemovePixieRoutine(PixieData pixieData) {
            // The data is detached right away, before the remove animation plays, and the object
            // is deactivated only after that animation.
            PixieBehaviour behaviour = DetachDataBehaviour<PixieData, PixieBehaviour>(pixieData);
            yield return behaviour.StartRemoveRoutine();
            behaviour.DeactivateGameObject();
        }

        public void DetachPixieFromBubble(PixieData pixieData) {
            PixieBehaviour behaviour = GetBehaviourFromData<PixieBehaviour>(pixieData);
            behaviour.DisconnectBubble();
        }

        public Coroutine FlyThroughTarget(PixieData pixieData, Vector2 startPos, Vector2 endPos) {
            // Both ends are clamped into view relative to the origin before the flight starts.
            var startPosClamped = _gameBoardSizeHelper.GetClampedPositionInView(Vector2.zero, startPos);
            var endPosClamped = _gameBoardSizeHelper.GetClampedPositionInView(Vector2.zero, endPos);
            var behaviour = GetBehaviourFromData<PixieBehaviour>(pixieData);
            return behaviour.StartFlyThroughTargetRoutine(startPosClamped, endPosClamped);
        }

        public void SpawnPixieGlowsForBubbleGroup(HashSet<GridNodeData> gridNodes) {
            foreach (var gridNode in gridNodes) {
                var pixieGlow = pixieGlowEffectPool.Spawn(this.transform);
                pixieGlow.SetTarget(GetBehaviourFromData<BubbleBehaviour>(gridNode.BubbleData));
                // Each glow despawns back into the pool when its own sequence completes.
                pixieGlow.GetGlowInSequence().OnComplete(() => {
                    pixieGlowEffectPool.Despawn(pixieGlow);
                });
            }
        }
    }

}
