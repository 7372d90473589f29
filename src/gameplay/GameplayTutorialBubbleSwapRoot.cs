/*
 * Shows the bubble-swap tutorial overlay in one of two variants chosen by Configure. In the full
 * variant a tap button dismisses it and a looping arrow sweeps after a pause. In the light variant
 * the text background is hidden, the model flag isLightTutorialRunning is raised, and the overlay
 * dismisses itself on the cannon's first swap or shoot request. The open sequence ends by building
 * the looping arrow sequence, and the close sequence kills it. In light mode, OnDestroy clears the
 * flag and the listeners again, covering destruction before either signal fires.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayTutorialBubbleSwapRoot : AnimatedModalSceneRoot
    {
        #region Injects

        [Inject] protected ICannonEngine _cannonEngine;
        [Inject] protected GameplayTutorialsModel _gameplayTutorialsModel;

        #endregion

        #region Visual Members

        public Image textBackgroundImage;
        public CanvasGroup arrowContainer;
        public TextMeshProUGUI textMesh;
        public Button tapButton;
        public EmptyGraphic clickThroughBlocker;

        #endregion

        #region Private Members

        /// <summary>
        /// Infinitely looping arrow animation, created when the open sequence completes and killed
        /// at the end of the close sequence.
        /// </summary>
        private Sequence _swapSequence;

        /// <summary>
        /// Read when the open sequence finishes, so Configure must run before then, or the full
        /// variant plays because the default is false.
        /// </summary>
        private bool _isLight;

        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // Only the light variant raised the model flag and subscribed to cannon signals, so
            // only it has anything to undo here.
            if (_isLight)
            {
                _gameplayTutorialsModel.isLightTutorialRunning = false;

                _cannonEngine.RequestSwapBubbles.RemoveListener(HandleRequestSwapBubblesSignal);
                _cannonEngine.RequestShootBubble.RemoveListener(HandleRequestShootBubbleSignal);
            }
        }

        protected override bool HandleBackButton()
        {
            // Always reports the back press as not handled by this root.
            return false;
        }

        public override ModalSceneType ModalSceneType => ModalSceneType.Overlay;

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // The arrow stays invisible until the swap sequence fades it in.
            arrowContainer.alpha = 0f;
        }

        public void Configure(bool isLight)
        {
            _isLight = isLight;
            
            // In light mode the tap button is hidden and clickThroughBlocker is off, so dismissal
            // comes from the cannon signals instead of a tap.
            tapButton.gameObject.SetActive(!_isLight);
            clickThroughBlocker.enabled = !_isLight;
            
            if (_isLight)
            {
                SetupLight();
            }
            else
            {
                tapButton.AddClickListener(HandleTapButton);
            }
        }
        
        private void SetupLight()
        {
            textBackgroundImage.gameObject.SetActive(false);
            _gameplayTutorialsModel.isLightTutorialRunning = true;
            
            _cannonEngine.RequestSwapBubbles.AddListener(HandleRequestSwapBubblesSignal);
            _cannonEngine.RequestShootBubble.AddListener(HandleRequestShootBubbleSignal);
        }
        
        protected override Sequence CreateOpenSequence()
        {
            // The background grows horizontally from zero width between 0.3s and 0.6s, and the
            // text fades in between 0.5s and 0.8s. The appended callback then starts the arrow
            // loop at 0.8s.
            return TweenFactory.UISequence()
                               .SetRecyclable()
                               .SetAutoKill()
                               .Insert(0.3f, textBackgroundImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.3f).From().SetEase(Ease.OutBack))
                               .Insert(0.5f, DOTween.To(() => textMesh.alpha, a => textMesh.alpha = a, 0.0f, 0.3f).From())
                               .AppendCallback(StartSwapAnimationp);
        }

        protected override Sequence CreateCloseSequence()
        {
            return TweenFactory.UISequence()
                               .SetRecyclable()
                               .SetAutoKill()
                               .Insert(0.0f, textBackgroundImage.transform.DOScale(new Vector3(0, 1, 1), 0.3f).SetEase(Ease.InBack))
                               .Insert(0.0f, DOTween.To(() => textMesh.alpha, a => textMesh.alpha = a, 0.0f, 0.3f))
                               .AppendCallback(KillSwapSequence);
        }

        protected override Sequence CreateSuspendSequence()
        {
            // Fading and dropping interaction both start at 0s, so input is blocked for the whole
            // fade-out.
            return TweenFactory.UISequence()
                               .SetRecyclable()
                               .SetAutoKill()
                               .Insert(0.0f, canvasGroup.DOFade(0.0f, 0.2f))
                               .InsertCallback(0.0f,
                                    () =>
                                    {
                                        canvasGroup.interactable = false;
                                        canvasGroup.blocksRaycasts = false;
                                    });
        }

        protected override Sequence CreateResumeSequence()
        {
            // Fades in from 0.2s to 0.3s and restores input only at 0.3s, once the overlay is
            // fully visible again.
            return TweenFactory.UISequence()
                               .SetRecyclable()
                               .SetAutoKill()
                               .Insert(0.2f, canvasGroup.DOFade(1.0f, 0.1f))
                               .InsertCallback(0.3f,
                                    () =>
                                    {
                                        canvasGroup.interactable = true;
                                        canvasGroup.blocksRaycasts = true;
                                    });
        }

        private void StartSwapAnimationp()
        {
            _swapSequence = TweenFactory.UISequence()
                                        .SetRecyclable()
                                        .SetAutoKill()
                                        .SetLoops(-1);
            if (_isLight)
            {
                StartLightSwapSequence();
            }
            else
            {
                StartSwapSequence();
            }
        }

        private void StartSwapSequence()
        {
            // Each 3s loop holds for 1.5s, snaps the arrow to -20° and sweeps it to +20° over 1s.
            // The arrow fades in by 2.0s and out by 2.5s. The empty callback at 3.0s only
            // stretches the loop to 3s, leaving a 0.5s gap.
            _swapSequence.Insert(1.5f, arrowContainer.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), 0.0f))
                         .Insert(1.5f, arrowContainer.transform.DOLocalRotate(new Vector3(0f, 0f, 20f), 1f))
                         .Insert(1.5f, arrowContainer.DOFade(1.0f, 0.5f))
                         .Insert(2.0f, arrowContainer.DOFade(0.0f, 0.5f))
                         .InsertCallback(3.0f,
                             () => { });
        }
        
        private void StartLightSwapSequence()
        {
            // The light loop starts at once and lasts 1.5s: the sweep takes 0–1s, the fade-in
            // 0–0.75s and the fade-out 0.75–1.5s. The empty callback pins the loop end at 1.5s.
            _swapSequence.Insert(0f, arrowContainer.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), 0.0f))
                         .Insert(0f, arrowContainer.transform.DOLocalRotate(new Vector3(0f, 0f, 20f), 1f))
                         .Insert(0f, arrowContainer.DOFade(1.0f, 0.75f))
                         .Insert(0.75f, arrowContainer.DOFade(0.0f, 0.75f))
                         .InsertCallback(1.5f,
                                         () => { });
        }
        
        #region Private Helpers
        private void KillSwapSequence()
        {
            // Passing false kills the loop without jumping it to its end state.
            _swapSequence.Kill(false);
        }
        
        #region Button Listeners
        private void HandleTapButton()
        {
            Dismiss();
        }
        #endregion

        #region Away Signal Listener

        private void HandleRequestSwapBubblesSignal()
        {
            DismissLightVersionTutorial();
        }

        private void HandleRequestShootBubbleSignal(CannonEngine.ShootBubbleVO bubbleVO)
        {
            DismissLightVersionTutorial();
        }

        private void DismissLightVersionTutorial()
        {
            // Unsubscribes before Dismiss so that a later swap or shoot request during the close
            // animation cannot call Dismiss again.
            _cannonEngine.RequestSwapBubbles.RemoveListener(HandleRequestSwapBubblesSignal);
            _cannonEngine.RequestShootBubble.RemoveListener(HandleRequestShootBubbleSignal);

            Dismiss();
        }

        #endregion

        #endregion
    }
}
