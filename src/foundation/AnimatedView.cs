/*
 * Base view that plays open and close animations through an optional Animator and signals when
 * each ends. Awake puts the custom clips in place of the default-named ones; starting a sequence
 * plays the Open or Close state and listens to the matching state behaviour's StateEnterSignal,
 * which completes the animation. Starting one direction while the other runs first completes the
 * running one as cancelled. Without an Animator or without the state behaviour, completion is
 * dispatched at once.
 */
using Alsanor.Signals;
using UnityEngine;

namespace fenlevio.foundation
{
    public abstract class AnimatedView : BaseView
    {
        public enum AnimationState
        {
            IDLE,
            OPEN,
            CLOSE,
            CANCELLED
        }

        /// <summary>
        /// OPEN or CLOSE while an animation runs, IDLE after a normal finish, CANCELLED after being
        /// cut off; starts as IDLE, the enum's default.
        /// </summary>
        private AnimationState _currentAnimationState;
        public bool IsOpenCloseCancelled
        {
            get { return _currentAnimationState == AnimationState.CANCELLED; }
        }

        /// <summary>
        /// Dispatched for every completion, normal or cancelled; a listener can read
        /// IsOpenCloseCancelled to tell which, because the state is overwritten right after the
        /// dispatch when the new animation begins.
        /// </summary>
        public Signal openAnimationCompleteSignal = new Signal();
        public Signal closeAnimationCompleteSignal = new Signal();

        public AnimationClip customOpenAnimation;
        public AnimationClip customCloseAnimation;

        private const string DEFAULT_VIEW_OPEN_NAME = "DefaultViewOpen";
        private const string DEFAULT_VIEW_CLOSE_NAME = "DefaultViewClose";

        private Animator _animator;

        public void StartOpenAnimationSequence()
        {
            StartOpenAnimation();
        }

        public void StartCloseAnimationSequence()
        {
            StartCloseAnimation();
        }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            if(_animator)
            {
                OverrideDefaultAnimations();
            }
        }

        private void OverrideDefaultAnimations()
        {
            // The override wraps the current controller, so the Open and Close states keep their
            // structure and only clips named by the two constants are replaced.
            AnimatorOverrideController overrideController = new AnimatorOverrideController()
            {
                runtimeAnimatorController = _animator.runtimeAnimatorController
            };

            if(customOpenAnimation) {
                overrideController[DEFAULT_VIEW_OPEN_NAME] = customOpenAnimation;
            }
            if(customCloseAnimation) {
                overrideController[DEFAULT_VIEW_CLOSE_NAME] = customCloseAnimation;
            }

            _animator.runtimeAnimatorController = overrideController;
        }

        private void StartOpenAnimation()
        {
            // A close still in progress is completed as cancelled, so its listener is removed and
            // closeAnimationCompleteSignal still fires once for it.
            if (_currentAnimationState == AnimationState.CLOSE) {
                if(_animator) {
                    _animator.StopPlayback();
                }
                OnCloseAnimationComplete(true);
            }

            // Set before any completion can fire, because the completion below may run at once and
            // must be able to reset the state to IDLE.
            _currentAnimationState = AnimationState.OPEN;
            if (_animator) {
                AddOpenCompleteListener();
                _animator.Play("Open");
            }
            else {
                OnOpenAnimationComplete();
            }
        }

        private void StartCloseAnimation()
        {
            if (_currentAnimationState == AnimationState.OPEN) {
                if(_animator) {
                    _animator.StopPlayback();
                }
                OnOpenAnimationComplete(true);
            }

            _currentAnimationState = AnimationState.CLOSE;
            if (_animator) {
                AddCloseCompleteListener();
                _animator.Play("Close");
            }
            else {
                OnCloseAnimationComplete();
            }
        }

        private void AddOpenCompleteListener()
        {
            if(_animator)
            {
                // GetBehaviour returns the first OpenedViewAnimationState on the controller; with
                // none, the open completes at once instead of waiting for a signal that never
                // comes.
                OpenedViewAnimationState openState = _animator.GetBehaviour<OpenedViewAnimationState>();

                if(openState) {
                    // Removed again in OnOpenAnimationComplete, so this listener serves a single
                    // open.
                    openState.StateEnterSignal.AddListener (OnOpenAnimationComplete);
                }
                else {
                    OnOpenAnimationComplete();
                }
            }
        }

        private void RemoveOpenCompleteListener()
        {
            if(_animator)
            {
                OpenedViewAnimationState openState = _animator.GetBehaviour<OpenedViewAnimationState>();
                if(openState) {
                    openState.StateEnterSignal.RemoveListener (OnOpenAnimationComplete);
                }
            }
        }

        private void AddCloseCompleteListener()
        {
            if(_animator)
            {
                ClosedViewAnimationState closeState = _animator.GetBehaviour<ClosedViewAnimationState>();

                if(closeState) {
                    closeState.StateEnterSignal.AddListener (OnCloseAnimationComplete);
                }
                else {
                    OnCloseAnimationComplete();
                }
            }
        }

        private void RemoveCloseCompleteListener()
        {
            if(_animator)
            {
                ClosedViewAnimationState closeState = _animator.GetBehaviour<ClosedViewAnimationState>();
                if(closeState) {
                    closeState.StateEnterSignal.RemoveListener (OnCloseAnimationComplete);
                }
            }
        }

        private void OnOpenAnimationComplete()
        {
            OnOpenAnimationComplete(false);
        }

        /// <summary>
        /// Shared end of every open: removes the listener, records IDLE or CANCELLED, then
        /// dispatches, so listeners already see the final state.
        /// </summary>
        private void OnOpenAnimationComplete(bool isCancelled)
        {
            RemoveOpenCompleteListener();
            _currentAnimationState = isCancelled ? AnimationState.CANCELLED : AnimationState.IDLE;
            openAnimationCompleteSignal.Dispatch();
        }
        
        private void OnCloseAnimationComplete()
        {
            OnCloseAnimationComplete(false);
        }

        private void OnCloseAnimationComplete(bool isCancelled)
        {
            RemoveCloseCompleteListener();
            _currentAnimationState = isCancelled ? AnimationState.CANCELLED : AnimationState.IDLE;
            closeAnimationCompleteSignal.Dispatch();
        }
    }
}
