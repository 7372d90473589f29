/*
 * Animates the central play button. Awake shrinks the speech bubble and prepares a paused scale-in
 * tween for the button. Show plays that tween and then applies the icon for the action type, and
 * UpdateVisuals swaps the icon behind a shrink-and-grow of the speech bubble. The flags _isHidden
 * and _isSwitchingStyle make style changes wait until the button is shown and let only one switch
 * animate at a time.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CentralPlayButtonBehaviour : MonoBehaviour
    {
        public Button button;
        public Image speechBubble;
        public Image builderIcon;
        public Image worldIcon;
        public Image levelIcon;

        /// <summary>
        /// This starts at the enum's default value, so a request for that same type never triggers
        /// a switch and leaves the icons as they were set in the scene.
        /// </summary>
        private CentralPlayButtonActionType _currentActionType;
        private bool _isHidden = true;
        private bool _isSwitchingStyle = false;
        private Sequence _showSequence;

        protected void Awake()
        {
            speechBubble.transform.localScale = Vector3.zero;
            // From() makes the tween grow the button from scale 0 to its current scale, and
            // Pause() holds it until Show plays it.
            _showSequence = TweenFactory.UISequence()
                .Join(button.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutBack))
                .Pause();
        }

        public void Show(CentralPlayButtonActionType actionType)
        {
            StartCoroutine(ShowRoutine(actionType));
        }

        private IEnumerator ShowRoutine(CentralPlayButtonActionType actionType)
        {
            // _isHidden is cleared only after the scale-in completes, so UpdateVisuals calls made
            // before that are ignored.
            yield return _showSequence.Play().WaitForCompletion();
            _isHidden = false;
            UpdateVisuals(actionType);
        }

        public YieldInstruction WaitUntilShown()
        {
            return _showSequence.WaitForCompletion();
        }

        public void UpdateVisuals(CentralPlayButtonActionType actionType)
        {
            // _currentActionType is updated before the routine starts, so each queued routine can
            // later compare itself with the latest requested type.
            if (_currentActionType != actionType && !_isHidden)
            {
                _currentActionType = actionType;
                StartCoroutine(SwitchStyleRoutine(actionType));
            }
        }

        private IEnumerator SwitchStyleRoutine(CentralPlayButtonActionType actionType)
        {
            // This waits while another switch is animating. The _isHidden check also covers a
            // routine started while the button is hidden.
            while (_isSwitchingStyle || _isHidden)
            {
                yield return null;
            }

            // A routine whose type is no longer the latest one exits. For example, if Build and
            // then City are requested during a running switch, both wait, the Build routine finds
            // City current and stops, and only the City routine animates.
            if (_currentActionType == actionType)
            {
                _isSwitchingStyle = true;

                yield return TweenFactory.UISequence()
                    .Append(speechBubble.transform.DOScale(0, 0.2f).SetEase(Ease.InQuad))
                    .WaitForCompletion();

                // One icon is enabled for each of the three known types; any other type leaves all
                // three disabled.
                builderIcon.enabled = _currentActionType == CentralPlayButtonActionType.BuildNextBuilding;
                levelIcon.enabled = _currentActionType == CentralPlayButtonActionType.PlayNextLevel;
                worldIcon.enabled = _currentActionType == CentralPlayButtonActionType.GoToNextCity;

                yield return TweenFactory.UISequence()
                    .Append(speechBubble.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack))
                    .WaitForCompletion();

                // The flag is cleared only after the grow tween completes, which releases the next
                // waiting routine.
                _isSwitchingStyle = false;
            }
        }
    }
}
