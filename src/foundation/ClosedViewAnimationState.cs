/*
 * Animator state behaviour that dispatches StateEnterSignal each time its state is entered, before
 * the base handling; AnimatedView listens to it to learn that a close has finished.
 */
using Alsanor.Signals;
using UnityEngine;

namespace fenlevio.foundation
{
    internal class ClosedViewAnimationState : StateMachineBehaviour
    {
        public Signal StateEnterSignal
        {
            get;
            private set;
        }

        public ClosedViewAnimationState()
        {
            StateEnterSignal = new Signal();
        }

        public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateEnterSignal.Dispatch ();
            base.OnStateEnter (animator, stateInfo, layerIndex);
        }
    }
}
