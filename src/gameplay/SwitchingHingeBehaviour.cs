/*
 * Physics body and joint for one switching hinge, hinged to a bubble's rigidbody, with a separate
 * visuals object that receives setup, update and destroy animation calls. An active hinge is
 * static and an inactive one is dynamic, and after each setup or update the body jumps to where
 * the visuals are. AttachToBubble must supply the visuals before any of the other calls that use
 * them.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SwitchingHingeBehaviour : DataBehaviour<SwitchingHingeData>, ICullableBehaviour
    {
        public Rigidbody2D rigidbody2d;
        public HingeJoint2D hingeJoint2d;
        
        private SwitchingHingeVisualsBehaviour _visuals;
        
        public void AttachToBubble(BubbleBehaviour bubbleBehaviour, SwitchingHingeVisualsBehaviour visuals)
        {
            hingeJoint2d.connectedBody = bubbleBehaviour.rigidbody2DHere;
            _visuals = visuals;
        }
        
        public void SetupFromData()
        {
            _visuals.SetupFromData(data);
            
            UpdateBodyTypeAndPosition();
        }

        public void UpdateFromData()
        {
            _visuals.UpdateFromData(data);
            
            UpdateBodyTypeAndPosition();
        }
        
        public void DetachFromBubble()
        {
            // The visuals move to this body's parent and keep their world position, so they stay
            // in place once detached.
            _visuals.transform.SetParent(transform.parent, true);
            hingeJoint2d.connectedBody = null;
        }

        public Coroutine PlayDestroyAnimation()
        {
            return _visuals.PlayDestroyAnimation();
        }

        private void UpdateBodyTypeAndPosition()
        {
            rigidbody2d.bodyType = data.isActive ? RigidbodyType2D.Static : RigidbodyType2D.Dynamic;
            // The body snaps onto the visuals, so physics starts from wherever the visuals were
            // placed.
            transform.position = _visuals.transform.position;
        }

        public void SetNotSimulated()
        {
            rigidbody2d.simulated = false;
        }

        /// <summary>
        /// Static and full simulation both just turn simulation on; the body type is set only by
        /// UpdateBodyTypeAndPosition.
        /// </summary>
        public void SetStaticSimulated()
        {
            rigidbody2d.simulated = true;
        }

        public void SetFullSimulated()
        {
            rigidbody2d.simulated = true;
        }
    }
}
