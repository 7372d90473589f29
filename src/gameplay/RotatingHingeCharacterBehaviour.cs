/*
 * Hosts a pooled Spine character under this transform and switches it between fixed animation sets
 * for the hinge's states. A character must be set through SetupWithSpineCharacter before any Play
 * method is called. UnsetSpineCharacter hands the character back with its animations cleared, so
 * it can be reused by another hinge.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class RotatingHingeCharacterBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The sets are static, so they are built once and shared by every instance.
        /// </summary>
        private static readonly SpineCharacterAnimationSet ANIMSET_IDLE = new SpineCharacterAnimationSet(null, "idle", null);
        private static readonly SpineCharacterAnimationSet ANIMSET_PUSH = new SpineCharacterAnimationSet(null, "push", null);
        private static readonly SpineCharacterAnimationSet ANIMSET_FAIL_IDLE = new SpineCharacterAnimationSet("fail", "idle", null);
        private static readonly SpineCharacterAnimationSet ANIMSET_SUCCEED_IDLE = new SpineCharacterAnimationSet("succeed", "idle", null);
        private static readonly SpineCharacterAnimationSet ANIMSET_PARACHUTE = new SpineCharacterAnimationSet("parachute", null, null);
        private static readonly SpineCharacterAnimationSet ANIMSET_CLEAR = new SpineCharacterAnimationSet(null, null, null);
        private SpineCharacterWrapper _characterWrapper;

        public void SetupWithSpineCharacter(SpineCharacterWrapper spineCharacter)
        {
            _characterWrapper = spineCharacter;
            // With worldPositionStays false, the character keeps its local offset and sits
            // relative to this object rather than at its previous world position.
            _characterWrapper.transform.SetParent(transform, false);
            _characterWrapper.gameObject.SetActive(true);
        }
        
        public void PlayIdleAnimation()
        {
            _characterWrapper.SwitchToAnimationSet(ANIMSET_IDLE, false);
        }
        
        public void PlayPushAnimation()
        {
            _characterWrapper.SwitchToAnimationSet(ANIMSET_PUSH, false);
        }

        public void PlayFailAnimation()
        {
            _characterWrapper.SwitchToAnimationSet(ANIMSET_FAIL_IDLE, false);
        }

        public void PlaySucceedAnimation()
        {
            _characterWrapper.SwitchToAnimationSet(ANIMSET_SUCCEED_IDLE, false);
        }
        
        public void PlayParachuteAnimation()
        {
            _characterWrapper.SwitchToAnimationSet(ANIMSET_PARACHUTE, false);
        }
        
        /// <summary>
        /// Switches to the empty set and clears all Spine tracks before releasing, so a reused
        /// character starts with no leftover animation. The wrapper is returned for the caller to
        /// pool, and the method requires a character to be set.
        /// </summary>
        public SpineCharacterWrapper UnsetSpineCharacter()
        {
            SpineCharacterWrapper unsetCharacterWrapper = _characterWrapper;
            _characterWrapper.SwitchToAnimationSet(ANIMSET_CLEAR, false);
            _characterWrapper.skeletonAnimation.state.ClearTracks();
            _characterWrapper = null;
            return unsetCharacterWrapper;
        }
    }
}
