/*
 * Shows a connecting overlay that stays invisible for its first second and then offers a cancel
 * button. Opening hides everything and, one frame later, starts DialogRoutine. That routine blocks
 * input, fades the panel in after one second and reveals the cancel button three seconds later,
 * then releases input. Closing releases the input lock, stops that routine and fades out only the
 * parts the flags record as shown, so an early close skips fades for pieces that never appeared.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TimedEventCompetitionConnectingDialogRoot : ModalSceneRoot
    {
        public Button cancelButton;
        public CanvasGroup buttonCanvasGroup;
        public TextMeshProUGUI connectingText;
        public CanvasGroup canvasGroup;


        /// <summary>
        /// Set by DialogRoutine as each part begins to appear; CloseRoutine reads them to decide
        /// which fade-outs to run.
        /// </summary>
        private bool _isCanvasShown;
        private bool _isButtonShown;
        private Coroutine _dialogRoutine;
        /// <summary>
        /// Non-null only between the LockInput call in DialogRoutine and the next
        /// UnlockInputIfRequired; null means no lock is outstanding.
        /// </summary>
        private BlockInputToken _activeBlockInputToken;

        public override ModalSceneType ModalSceneType => ModalSceneType.Overlay;

        protected override void HandleAwake()
        {
            base.HandleAwake();
            cancelButton.AddClickListener(HandleCancelButton);
        }

        private void HandleCancelButton()
        {
            Dismiss(DefaultModalUserAction.Cancel);
        }

        protected sealed override IEnumerator OpenRoutine()
        {
            canvasGroup.alpha = 0f;
            buttonCanvasGroup.gameObject.SetActive(false);
            yield return null;
            _dialogRoutine = StartCoroutine(DialogRoutine());
        }

        protected sealed override IEnumerator CloseRoutine()
        {
            // Release first: the routine stopped on the next line would otherwise never reach its
            // own unlock, leaving input blocked.
            UnlockInputIfRequired();
            StopCoroutine(_dialogRoutine);
            yield return null;

            if (_isButtonShown)
            {
                yield return TweenFactory.UISequence().Append(buttonCanvasGroup.DOFade(0f, 0.2f)).WaitForCompletion();
            }

            if (_isCanvasShown)
            {
                yield return TweenFactory.UISequence().Append(canvasGroup.DOFade(0f, 0.2f)).WaitForCompletion();
            }
        }

        private IEnumerator DialogRoutine()
        {
            _activeBlockInputToken = _blockInputEngine.LockInput("Waiting for connection dialog");

            yield return new WaitForSecondsRealtime(1f);

            _isCanvasShown = true;

            // Not awaited: the text slides up from 100 units below its resting spot while the
            // panel fade below runs at the same time.
            TweenFactory.UISequence().
                Append(connectingText.transform.DOLocalMoveY(-100f, 0.3f).From(true));

            yield return TweenFactory.UISequence().Append(canvasGroup.DOFade(1f, 0.2f)).WaitForCompletion();

            yield return new WaitForSecondsRealtime(3f);

            _isButtonShown = true;
            buttonCanvasGroup.gameObject.SetActive(true);
            buttonCanvasGroup.alpha = 0f;
            yield return TweenFactory.UISequence().Append(buttonCanvasGroup.DOFade(1f, 0.2f)).WaitForCompletion();

            // Input stays blocked through the waits and fades, 1 + 0.2 + 3 + 0.2 = 4.4 seconds at
            // normal speed, so the cancel button can only be pressed once fully shown.
            UnlockInputIfRequired();
        }

        /// <summary>
        /// Clearing the token after unlocking means the calls from the routine end and from
        /// CloseRoutine unlock at most once between them.
        /// </summary>
        private void UnlockInputIfRequired()
        {
            if (_activeBlockInputToken != null)
            {
                _blockInputEngine.UnlockInput(_activeBlockInputToken);
                _activeBlockInputToken = null;
            }
        }
    }
}
