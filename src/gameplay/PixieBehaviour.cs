/*
 * Animates a pixie that hovers beside its host bubble and later flies through a target.
 * ConnectBubble must run before SetupInBubbleAnimation, which starts three coroutines: a follow
 * and hover loop, a blink loop and a wing-flap loop. The follow and blink loops end once
 * _isWaitingOnBubble turns false, which FlyToTargetRoutine, RemoveAnimationRoutine or
 * DisconnectBubble cause. While culled, every loop skips its visual work but keeps running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class PixieBehaviour : DataBehaviour<PixieData>, ICullableBehaviour
    {
        [Header("Character")]
        public Transform characterTransform;

        [Header("Renderer")]
        public SpriteRenderer bodySpriteRenderer;
        public SpriteRenderer closedEyesSpriteRenderer;
        public SpriteRenderer leftWingSpriteRenderer;
        public SpriteRenderer rightWingSpriteRenderer;
        public TrailRenderer slashTrailRenderer;

        [Header("Sprites")]
        public Sprite frontBodySprite;
        public Sprite backBodySprite;
        public List<Sprite> wingSprites;

        private const float FLIGHT_TIME_PER_UNIT = 0.08f;

        private bool _isWaitingOnBubble;
        private bool _isCulled;
        private Transform _bubbleTransform;
        private Vector3 _bubbleFollowVelocity = Vector3.zero;

        private const float FAR_SMOOTH_TIME = 0.1f;
        private const float CLOSE_SMOOTH_TIME = 0.6f;
        private const float MAX_ALLOWED_DISTANCE = 1.5f;
        private const float MAX_ALLOWED_DISTANCE_SQUARED = 2.25f;
        private const float CLOSE_DISTANCE = 0.25f;
        private const float CLOSE_DISTANCE_SQUARED = 0.0625f;

        /// <summary>
        /// Snaps the pixie onto the bubble first so the follow loop starts with no offset to smooth
        /// out.
        /// </summary>
        public void ConnectBubble(BubbleBehaviour bubble)
        {
            transform.position = bubble.transform.position;
            _bubbleTransform = bubble.transform;
            _isWaitingOnBubble = true;
        }

        public void DisconnectBubble()
        {
            _bubbleTransform = null;
            _isWaitingOnBubble = false;
        }

        public void SetupInBubbleAnimation()
        {
            // Without a connected bubble the follow loop would read a null _bubbleTransform, so
            // setup is refused and only an error is logged.
            if (!_isWaitingOnBubble)
            {
                SBDebug.LogError("PIXIE: Cannot setup pixie in bubble. Not connected to bubble yet.");
                return;
            }

            slashTrailRenderer.sortingLayerName = SortingLayers.GAMEPLAY_ELEMENT_OVERLAYS;
            DisableTrail();
            OpenEyes();

            StartCoroutine(WaitingOnBubbleRoutine());
            StartCoroutine(BlinkingRoutine());
            StartCoroutine(FlappingWingsRoutine());
        }

        public Coroutine StartFlyThroughTargetRoutine(Vector2 startPos, Vector2 endPos)
        {
            return StartCoroutine(FlyToTargetRoutine(startPos, endPos));
        }

        public Coroutine StartRemoveRoutine()
        {
            return StartCoroutine(RemoveAnimationRoutine());
        }

        public void SetNotSimulated()
        {
            _isCulled = true;
        }

        public void SetStaticSimulated()
        {

        }

        public void SetFullSimulated()
        {
            _isCulled = false;
        }

        private IEnumerator WaitingOnBubbleRoutine()
        {
            // The hover offset traces a Lissajous-style path with amplitude 0.1, and the Y axis
            // moves twice as fast as the X axis.
            var time = Random.value * 2.0f; // make sure that all pixies start from a different offset
            while (_isWaitingOnBubble)
            {
                if (!_isCulled)
                {
                    UpdateGlobalPosition();
                    time += Time.deltaTime;
                    var offsetPosX = Mathf.Cos(time * 0.4f) * FAR_SMOOTH_TIME;
                    var offsetPosY = Mathf.Sin(time * 0.8f) * FAR_SMOOTH_TIME;
                    characterTransform.localPosition = new Vector3(offsetPosX, offsetPosY);
                }
                yield return null;
            }
        }

        /// <summary>
        /// The pixie's offset from the bubble is clamped to 1.5 units and then smoothed back toward
        /// the bubble centre. For example, 2 units to the right gives an offset of (2,0), whose
        /// square 4 exceeds 2.25, so it becomes (1.5,0); that is still beyond 0.25 units, so the
        /// fast 0.1 s smoothing applies. Offsets within 0.25 units use the slow 0.6 s smoothing.
        /// </summary>
        private void UpdateGlobalPosition()
        {
            var position = transform.position;
            var globalDiff = position - _bubbleTransform.position;
            Vector3 target;
            if (globalDiff.sqrMagnitude > MAX_ALLOWED_DISTANCE_SQUARED)
            {
                target = globalDiff.normalized;
                target *= MAX_ALLOWED_DISTANCE;
            }
            else
            {
                target = globalDiff;
            }
            var damp = target.sqrMagnitude > CLOSE_DISTANCE_SQUARED ? FAR_SMOOTH_TIME : CLOSE_SMOOTH_TIME;
            transform.position = Vector3.SmoothDamp(_bubbleTransform.position + target, _bubbleTransform.position,
                ref _bubbleFollowVelocity, damp);
        }

        private IEnumerator BlinkingRoutine()
        {
            var sequence = TweenFactory.GameplaySequence();
            // Auto-kill is off so the same double blink can be restarted every 2 to 4 seconds; it
            // is killed by hand once the pixie leaves the bubble.
            sequence.SetAutoKill(false);
            sequence.InsertCallback(0.0f, CloseEyes);
            sequence.InsertCallback(0.1f, OpenEyes);
            sequence.InsertCallback(0.2f, CloseEyes);
            sequence.InsertCallback(0.3f, OpenEyes);

            while (_isWaitingOnBubble)
            {
                if (!_isCulled)
                {
                    yield return new WaitForSeconds(2.0f + Random.value * 2.0f);
                    sequence.Restart();
                }
                yield return null;
            }

            sequence.Kill(true);
        }

        private IEnumerator FlappingWingsRoutine()
        {
            // This loop has no exit condition, so the flapping continues until Unity stops the
            // coroutine.
            while (true)
            {
                if (!_isCulled)
                {
                    // The wing frame advances ten times per second, so with 4 sprites at time 1.37
                    // the index is 13 % 4 = 1. wingSprites must not be empty.
                    var currentSpriteIndex = Mathf.FloorToInt(Time.time * 10) % wingSprites.Count;
                    leftWingSpriteRenderer.sprite = wingSprites[currentSpriteIndex];
                    rightWingSpriteRenderer.sprite = wingSprites[currentSpriteIndex];
                    // The rotation is reset every frame so the pixie always stays upright.
                    transform.rotation = Quaternion.identity;
                }
                yield return null;
            }
        }

        private IEnumerator FlyToTargetRoutine(Vector2 startPos, Vector2 endPos)
        {
            _isWaitingOnBubble = false;

            // start flipped if flying from left to right
            if (startPos.x < endPos.x)
            {
                characterTransform.localScale = new Vector2(-1.0f, 1.0f);
            }

            // The approach time scales with the distance to startPos; at 5 units it is 0.4 s.
            var totalFlyTime = FLIGHT_TIME_PER_UNIT * Vector3.Distance(startPos, transform.position);

            var sequence = TweenFactory.GameplaySequence();
            // Different easings on X and Y make the approach curve rather than follow a straight
            // line.
            sequence.Insert(0.0f, transform.DOMoveX(startPos.x, totalFlyTime).SetEase(Ease.OutQuad));
            sequence.Insert(0.0f, transform.DOMoveY(startPos.y, totalFlyTime).SetEase(Ease.InQuad));
            sequence.Insert(0.0f, characterTransform.DOLocalMove(Vector3.zero, totalFlyTime));
            // After a 0.2 s pause the trail turns on, the back sprite shows and the pixie dashes
            // to endPos in 0.3 s. The slash sound fires 0.1 s into that dash.
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(EnableTrail);
            sequence.AppendCallback(ShowBack);
            sequence.Append(transform.DOMove(endPos, 0.3f).SetEase(Ease.InBack));
            sequence.InsertCallback(totalFlyTime + 0.3f, PlaySlashSound);

            yield return sequence.WaitForCompletion();
        }

        private static void PlaySlashSound()
        {
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.Pixies.FLY_THROUGH);
        }

        private IEnumerator RemoveAnimationRoutine()
        {
            _isWaitingOnBubble = false;

            ShowFront();
            DisableTrail();

            var sequence = TweenFactory.GameplaySequence();
            // The sideways move follows the flip, so an unflipped pixie drifts 2 units left and a
            // flipped one 2 units right, while both rise 10 units over 0.5 s.
            sequence.Insert(0.0f, characterTransform.DOLocalMoveX(-characterTransform.localScale.x * 2.0f, 0.5f).SetRelative());
            sequence.Insert(0.0f, characterTransform.DOLocalMoveY(10.0f, 0.5f).SetRelative().SetEase(Ease.InBack));
            yield return sequence.WaitForCompletion();
        }

        private void CloseEyes()
        {
            closedEyesSpriteRenderer.enabled = true;
        }

        private void OpenEyes()
        {
            closedEyesSpriteRenderer.enabled = false;
        }

        private void EnableTrail()
        {
            slashTrailRenderer.enabled = true;
        }

        private void DisableTrail()
        {
            slashTrailRenderer.enabled = false;
        }

        private void ShowBack()
        {
            // Closed eyes are hidden because the eyes cannot be seen from behind.
            closedEyesSpriteRenderer.gameObject.SetActive(false);
            bodySpriteRenderer.sprite = backBodySprite;
        }

        private void ShowFront()
        {
            bodySpriteRenderer.sprite = frontBodySprite;
        }
    }
}
