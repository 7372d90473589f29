/*
 * Controls how one generated-city miniature looks in the Locked, Available and Current states.
 * UpdateState either applies a state at once by toggling child objects or, when animated and
 * moving from Locked to Available, builds a DOTween sequence. That sequence lifts the lock away
 * and pops the monument in. The last applied state is kept in _state so the next call can detect
 * the unlock, and AnimateUpdateState runs the animated form in a coroutine that waits for the
 * sequence to finish.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
    public class GenSrcCityMiniature : MonoBehaviour
    {
        private const float UNLOCK_FADE_OUT_LENGTH = 0.5f;
        private const float UNLOCK_FADE_MONUMENT_LENGTH = 0.65f;
        /// <summary>
        /// 0.2 s for the monument to drop back to its resting height.
        /// </summary>
        private const float UNLOCK_MOVE_MONUMENT_LENGTH = 0.125f * 1.6f;
        /// <summary>
        /// 0.25 s; also the time at which the monument starts to appear.
        /// </summary>
        private const float UNLOCK_FADE_OVERLAP = 0.125f * 2f;
        private const float UNLOCK_REMOVE_RAYS_DELAY = 1f;

        public int cityIndex;
        public Image miniatureBase;
        public Image miniatureMonument;
        public Image miniatureLocked;
        public CanvasGroup miniatureFX;
        public CanvasGroup miniatureSparkles;
        public GameObject currentSelection;
        public Button button;
        public TextMeshProUGUI label;
        public TextMeshProUGUI progressLabel;

        private GenSrcCityMiniatureState _state;

        public void AnimateUpdateState(GenSrcCityMiniatureState state)
        {
            StartCoroutine(AnimateUpdateStateRoutine(state));
        }

        /// <summary>
        /// C# overload resolution prefers this one-argument form over the one that needs a default,
        /// so UpdateState(state) lands here and takes the instant path.
        /// </summary>
        public void UpdateState(GenSrcCityMiniatureState state)
        {
            UpdateState(state, false);
        }
        
        public Sequence UpdateState(GenSrcCityMiniatureState state, bool animated = false)
        {
            // Null unless animated, so the instant path returns null.
            Sequence sequence = !animated ? null : TweenFactory.UISequence();
            sequence.SetAutoKill(true);

            bool isLocked = state == GenSrcCityMiniatureState.Locked;

            // Only Locked to Available counts as an unlock; Locked to Current does not animate.
            bool didUnlock = state == GenSrcCityMiniatureState
                .Available && _state == GenSrcCityMiniatureState.Locked;

            // The selection is cleared first and shown again at the end only for Current.
            currentSelection.SetActive(false);
            button.enabled = !isLocked;

            // When animated but not unlocking, nothing is added, so the sequence stays empty and
            // visibility is left as it was.
            if (animated)
            {
                if (didUnlock)
                {
                    // Transparent copies of the current colors, applied in OnStart so the monument
                    // and label fade in from zero.
                    Color monumentColor = miniatureMonument.color;
                    monumentColor = new Color(monumentColor.r, monumentColor.g, monumentColor.b, 0f);
                    
                    Color labelColor = label.color;
                    labelColor = new Color(labelColor.r, labelColor.g, labelColor.b, 0f);

                    float animLockedMoveUpDist = 320;

                    // Positions are read before the sequence starts; OnStart raises the monument
                    // 50 units, and it later returns to this y.
                    float miniatureLockedY = miniatureLocked.transform.localPosition.y;
                    Vector3 miniaturePosition = miniatureMonument.transform.localPosition;

                    sequence.OnStart(() =>
                    {
                        label.gameObject.SetActive(true);
                        miniatureLocked.gameObject.SetActive(true);
                        miniatureBase.gameObject.SetActive(true);
                        miniatureMonument.gameObject.SetActive(true);
                        miniatureFX.gameObject.SetActive(true);
                        miniatureMonument.color = monumentColor; 
                        label.color = labelColor;
                        miniatureMonument.transform.localScale = new Vector3(0.5f, 0, 0);
                        miniatureMonument.transform.localPosition = new Vector3(miniaturePosition.x, miniaturePosition.y + 50.0f, miniaturePosition.z);
                        miniatureFX.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                    });

                    // From 0 the lock squashes and rises 320 units over 0.5 s; it narrows and
                    // fades from 0.25 s and shrinks to 0.1 at 0.375 s.
                    sequence.Insert(0f, miniatureLocked.transform.DOScale(new Vector2(0.82f, 0.65f), UNLOCK_FADE_OVERLAP));
                    sequence.Insert(0f, miniatureLocked.transform.DOLocalMoveY(miniatureLockedY + animLockedMoveUpDist, UNLOCK_FADE_OUT_LENGTH).SetEase(Ease.InCirc));

                    sequence.Insert(0.25f, miniatureLocked.transform.DOScale(new Vector2(0.2f, 1), 0.125f));
                    sequence.Insert(0.25f, miniatureLocked.DOFade(0f, UNLOCK_FADE_OVERLAP));

                    sequence.Insert(3 * 0.125f, miniatureLocked.transform.DOScale(new Vector2(0.1f, 0.1f), 0.125f));

                    // From 0.25 s the monument fades in and stretches while the FX grows. Sparkles
                    // turn on at 0.51 s, and the monument settles to scale (1, 1) by 0.9 s.
                    float startTime = UNLOCK_FADE_OVERLAP;
                    sequence.Insert(startTime, miniatureMonument.DOFade(1.0f, 0.13f));
                    sequence.Insert(startTime, miniatureMonument.transform.DOScale(new Vector2(0.9f, 1.2f), 0.26f));
                    sequence.Insert(startTime, miniatureFX.transform.DOScale(new Vector2(1.2f, 1.2f), 0.26f));
                    sequence.InsertCallback(startTime + 0.26f, () => miniatureSparkles.gameObject.SetActive(true));

                    sequence.Insert(startTime + 0.26f, miniatureMonument.transform.DOScale(new Vector2(1.1f, 1f), 0.195f));
                    sequence.Insert(startTime + 0.26f, miniatureFX.transform.DOScale(new Vector2(1.2f, 1.2f), 0.39f));

                    sequence.Insert(startTime + 0.26f + 0.195f, miniatureMonument.transform.DOScale(new Vector2(1f, 1f), 0.195f));

                    // At 0.9 s the monument drops back over 0.2 s, squashes and recovers by 1.3 s,
                    // while the label fades in from 1.1 s to 1.75 s.
                    sequence.Insert(startTime + UNLOCK_FADE_MONUMENT_LENGTH, miniatureMonument.transform.DOLocalMoveY(miniaturePosition.y, UNLOCK_MOVE_MONUMENT_LENGTH).SetEase(Ease.InCirc));

                    sequence.Insert(startTime + UNLOCK_FADE_MONUMENT_LENGTH + UNLOCK_MOVE_MONUMENT_LENGTH, miniatureMonument.transform.DOScale(new Vector2(1, 0.8f), 0.1f));
                    sequence.Insert(startTime + UNLOCK_FADE_MONUMENT_LENGTH + UNLOCK_MOVE_MONUMENT_LENGTH + 0.1f, miniatureMonument.transform.DOScale(new Vector2(1, 1f), 0.1f));

                    sequence.Insert(startTime + UNLOCK_FADE_MONUMENT_LENGTH + UNLOCK_MOVE_MONUMENT_LENGTH, label.DOFade(1, UNLOCK_FADE_MONUMENT_LENGTH));

                    // At 2.1 s the FX and sparkles shrink and fade over 0.325 s, so the whole
                    // sequence lasts 2.425 s.
                    sequence.Insert(1 + startTime + UNLOCK_FADE_MONUMENT_LENGTH + UNLOCK_MOVE_MONUMENT_LENGTH, miniatureFX.transform.DOScale(new Vector2(0.0f, 0.0f), 0.325f));
                    sequence.Insert(1 + startTime + UNLOCK_FADE_MONUMENT_LENGTH + UNLOCK_MOVE_MONUMENT_LENGTH, miniatureFX.DOFade(0, 0.325f));
                    sequence.Insert(1 + startTime + UNLOCK_FADE_MONUMENT_LENGTH + UNLOCK_MOVE_MONUMENT_LENGTH, miniatureSparkles.DOFade(0, 0.325f));

                    // After the last tween the FX, sparkles and lock are hidden, leaving the
                    // monument, base and label shown.
                    sequence.OnComplete(() =>
                    {
                        miniatureFX.gameObject.SetActive(false);
                        miniatureSparkles.gameObject.SetActive(false);
                        miniatureLocked.gameObject.SetActive(false);
                    });


                }
            }
            else
            {
                // On the instant path the lock shows exactly when the monument, progress text and
                // label hide; miniatureBase is not touched.
                miniatureLocked.gameObject.SetActive(isLocked);
                miniatureMonument.gameObject.SetActive(!isLocked);
                progressLabel.gameObject.SetActive(!isLocked);
                label.gameObject.SetActive(!isLocked);

                // animated is always false in this branch, so the FX and sparkles are turned off.
                miniatureFX.gameObject.SetActive(animated);
                miniatureSparkles.gameObject.SetActive(animated);
            }

            if (state == GenSrcCityMiniatureState.Current)
            {
                currentSelection.SetActive(true);
            }

            _state = state;

            return sequence;
        }

        private IEnumerator AnimateUpdateStateRoutine(GenSrcCityMiniatureState state)
        {
            // animated is true here, so seq is a real sequence; the coroutine yields until it
            // completes or is killed.
            Sequence seq = UpdateState(state, true);
            yield return seq.WaitForCompletion();
        }
    }
}
