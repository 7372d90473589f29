/*
 * Wraps a Spine character for the reactive bouncer and switches its animation sets for waking,
 * falling asleep and flying away. SetupWithSpineCharacter must run before any other member, since
 * each of them goes through the stored wrapper. Waking and flying away also play a sound effect.
 */
using UnityEngine;

using fenlevio.foundation;

using Spine;

namespace fenlevio.gameplay
{
    public class ReactiveBouncerCharacterBehaviour : MonoBehaviour
    {
        public Transform characterContainer;
        
        private SpineCharacterWrapper _characterWrapper;

        private static readonly SpineCharacterAnimationSet ANIMSET_WAKE_UP 
            = new SpineCharacterAnimationSet("wake_up", "awake_loop", null);

        private static readonly SpineCharacterAnimationSet ANIMSET_FALL_ASLEEP 
            = new SpineCharacterAnimationSet("fall_asleep", "sleeping_loop", null);

        private static readonly SpineCharacterAnimationSet ANIMSET_FLY = new SpineCharacterAnimationSet(null, "flying", null);

        public void SetupWithSpineCharacter(SpineCharacterWrapper spineCharacter)
        {
            _characterWrapper = spineCharacter;
            
            // Passing false keeps the character's local position, rotation and scale, so it sits
            // relative to the container instead of keeping its world placement.
            _characterWrapper.transform.SetParent(characterContainer, false);
            _characterWrapper.gameObject.SetActive(true);
        }
        
        public bool IsSleepingAnimationPlaying
        {
            get
            {
                // Checks the same animation name used as the loop of ANIMSET_FALL_ASLEEP, which
                // ReactiveBouncerBehaviour polls to know when sleep has begun.
                return _characterWrapper.IsAnimationActive("sleeping_loop");
            }
        }

        public void PlayWakeUpAnimation() 
        {
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.REACTIVE_BOUNCER_ACTIVATION);

            _characterWrapper.SwitchToAnimationSet(ANIMSET_WAKE_UP);
        }
        
        public void PlayFallAsleepAnimation() 
        {
            _characterWrapper.SwitchToAnimationSet(ANIMSET_FALL_ASLEEP);
        }
        
        public void PlayFlyAwayAnimation() 
        {
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.REACTIVE_BOUNCER_REMOVAL, false, 0, 1, 0.8f);

            _characterWrapper.SwitchToAnimationSet(ANIMSET_FLY);
        }
    }
}
