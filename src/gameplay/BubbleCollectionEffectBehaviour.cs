/*
 * Plays the effect of a collected bubble that flies along a curve to a target point while
 * shrinking and glowing. Setup picks the normal or floaty look for the given color and builds a
 * reusable scale-and-glow sequence. FlyAndDisappearRoutine then runs that sequence alongside a
 * path tween and waits for both. Setup must therefore run before the routine each time the effect
 * is used.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BubbleCollectionEffectBehaviour : BaseCollectionEffectBehaviour
    {
        public Transform appearance;
        public BubbleAppearanceBehaviour bubbleAppearance;
        public GameObject floatyBubbleAppearance;
        public SpriteRenderer floatyBubbleRenderer;
        public BubbleColorSpriteCollectionMap floatyBubbleColorMap;
        public SpriteRenderer glowImage;

        Vector3 _startingBubbleScale;
        readonly Color _transparentColor = new Color(1f, 1f, 1f, 0f);
        readonly Vector3[] _pathWaypoints = new Vector3[3];
        Sequence _recyclableSequence;

        void Awake()
        {
            // Captured once so every reuse of the effect can reset the shrunk appearance back to
            // its original size.
            _startingBubbleScale = appearance.localScale;
        }

        public override void Setup(BubbleColor color, bool isFloaty)
        {
            // Both looks are hidden first, so exactly one is active after the branch below.
            bubbleAppearance.gameObject.SetActive(false);
            floatyBubbleAppearance.gameObject.SetActive(false);

            if (!isFloaty)
            {
                bubbleAppearance.gameObject.SetActive(true);
                bubbleAppearance.Setup(color);
            }
            else
            {
                floatyBubbleAppearance.gameObject.SetActive(true);
                // Only the first sprite of the color's collection is used.
                Sprite sprite = floatyBubbleColorMap.GetCollection(color).sprites[0];
                floatyBubbleRenderer.sprite = sprite;

                floatyBubbleAppearance.transform.rotation = Quaternion.identity;
            }

            // Resets scale and glow when the sequence starts. The glow fades in from 0.45s to
            // 0.60s and the shrink to zero runs from 0.52s to 0.82s. Auto-kill is off so the
            // sequence survives completion and can be inserted into the flight sequence.
            _recyclableSequence = TweenFactory.GameplaySequence()
                .OnStart(() =>
                {
                    appearance.localScale = _startingBubbleScale;
                    glowImage.color = _transparentColor;
                })
                .Insert(0.52f, appearance.DOScale(0f, 0.3f))
                .Insert(0.45f, glowImage.DOFade(1f, 0.15f))
                .SetAutoKill(false);
        }

        protected override IEnumerator FlyAndDisappearRoutine(Vector3 toPosition, Vector3 toDirection, Vector3 velocity)
        {
            // The three waypoints are: just ahead of the current position along the velocity, a
            // point 1.5 units back from the target along the arrival direction so the curve comes
            // in from that side, and the target itself.
            _pathWaypoints[0] = transform.position + velocity * 0.1f;
            _pathWaypoints[1] = toPosition - toDirection.normalized * 1.5f;
            _pathWaypoints[2] = toPosition;

            // The path takes 0.6s but the inserted sequence ends at 0.82s, so the wait lasts until
            // the shrink finishes.
            yield return TweenFactory.GameplaySequence()
                .Insert(0, transform.DOPath(_pathWaypoints, 0.6f, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetRecyclable(true))
                .Insert(0, _recyclableSequence)
                .SetRecyclable(true)
                .WaitForCompletion();
        }
    }
}
