/*
 * Drives the cannon character's Spine animations and the ducking voice sound. Setup stores the
 * wrapper, starts the resting set and launches an endless coroutine of occasional idle one-shots;
 * before Setup, every play call is skipped because the wrapper is null. Looping sets go through
 * PlayAnimationSet, which ignores a request for the set already current, while cheers and idle
 * variations interrupt as one-shots.
 */
namespace fenlevio.gameplay
{
	using System.Collections;

    using UnityEngine;
	using UnityEngine.UI;
    using Spine;
    using Spine.Unity;
    using Spine.Unity.Modules;
    using fenlevio.foundation;

    public class CannonCharacter : MonoBehaviour
	{
        SpineCharacterWrapper _characterWrapper;
        
        static readonly SpineCharacterAnimationSet ANIMSET_IDLE = new SpineCharacterAnimationSet(null, "idle_main_loop", null); 
        static readonly SpineCharacterAnimationSet ANIMSET_DUCK = new SpineCharacterAnimationSet("protect_in", null, "protect_out"); 
        static readonly SpineCharacterAnimationSet ANIMSET_WIN_1 = new SpineCharacterAnimationSet("celebrate_end_of_game_in_01", "celebrate_end_of_game_loop_01", null); 
        static readonly SpineCharacterAnimationSet ANIMSET_WIN_2 = new SpineCharacterAnimationSet("celebrate_end_of_game_in_02", "celebrate_end_of_game_loop_02", null); 
        static readonly SpineCharacterAnimationSet ANIMSET_LOSE = new SpineCharacterAnimationSet("sad_end_of_game", null, null); 
        static readonly SpineCharacterAnimationSet ANIMSET_SHOOT = new SpineCharacterAnimationSet("look_up_in", "look_up_idle_loop", "look_up_out"); 

        bool _isDucking;
        bool _isShooting;

        /// <summary>
        /// The shooting flag decides whether the resting set is the look-up shooting set or the
        /// plain idle set, and the change is applied at once.
        /// </summary>
        public void SetShootingState(bool isShooting)
        {
            _isShooting = isShooting;
            PlayIdleAnimationSet();
        }

        public void PlayIdleAnimation()
        {
            PlayIdleAnimationSet();
        }

		public void PlayCheerAnimation()
		{
			// The integer overload excludes its upper bound, so the result is 1, 2 or 3, each
			// picking one cheer.
			int randomAnimation = Random.Range(1, 4);

			string animationName;
			switch (randomAnimation)
			{
				case 2:
					animationName = "celebrate_in_game_02";
					break;
				case 3:
					animationName = "celebrate_in_game_03";
					break;
				default:
					animationName = "celebrate_in_game_01";
					break;
			}

			PlayOneTimeAnimation(animationName);
		}

        public void PlayWinAnimation()
        {
            // About 70 percent of wins use the first celebration set, the rest the second.
            SpineCharacterAnimationSet animSet = Random.value <= 0.7f ? ANIMSET_WIN_1 : ANIMSET_WIN_2;
            PlayAnimationSet(animSet, false);
        }

        public void PlayLooseAnimation()
        {
            PlayAnimationSet(ANIMSET_LOSE, false);
        }

        public bool IsDucking
        {
            get
            {
                return _isDucking;
            }
            set
            {
                // Only a real change of state does anything; assigning the current value again
                // replays neither the duck animation nor the sound.
                if (_isDucking && !value)
                {
                    LeaveDuckingState();
                }
                else if (!_isDucking && value)
                {
                    EnterDuckingState();
                }
            }
        }

        void PlayIdleAnimationSet()
        {
            if(_isShooting)
            {
                PlayAnimationSet(ANIMSET_SHOOT, false);
            }
            else
            {
                PlayAnimationSet(ANIMSET_IDLE, false);
            }
        }

        void PlayAnimationSet(SpineCharacterAnimationSet animationSet, bool isSkippingExit = false)
        {
            // Casting to object forces a reference comparison, so the same static set instance is
            // not restarted while it is current.
            var isValid = _characterWrapper != null && (object)_characterWrapper.CurrentAnimationSet != (object)animationSet;
            if (isValid)
            {
                _characterWrapper.SwitchToAnimationSet(animationSet, isSkippingExit);
            }
        }

        void PlayOneTimeAnimation(string animationName)
        {
            if (_characterWrapper != null)
            {
                _characterWrapper.InterruptWithOneShotAnimation(animationName);
            }
        }

        void EnterDuckingState()
        {
            // Passes true for isSkippingExit, unlike every other PlayAnimationSet call here, which
            // pass false.
            PlayAnimationSet(ANIMSET_DUCK, true);
            _isDucking = true;
            // The variation index is drawn from 0 up to, but not including,
            // RACCOON_DUCKING_VARIATIONS.
            AudioEngine.Instance.PlaySFX(Sounds.Voice.RACCOON_DUCKING, false, Random.Range(0, Sounds.Voice.RACCOON_DUCKING_VARIATIONS), 1f, 0.2f, false);
        }

        void LeaveDuckingState()
        {
            PlayIdleAnimationSet();
            _isDucking = false;
        }

        public void Setup(SpineCharacterWrapper character)
        {
            _characterWrapper = character;
            PlayIdleAnimation();

            StartCoroutine(RandomIdleAnimationRoutine());
        }

        public IEnumerator RandomIdleAnimationRoutine()
        {
            while (true)
            {
                // Waits a random 10 to 20 seconds between checks.
                yield return new WaitForSeconds(10.0f + Random.value * 10.0f);

                // A one-shot plays only while the plain idle set is current and not already
                // interrupted, so shooting, ducking or an ongoing one-shot suppress it and the
                // loop simply waits again.
                bool isValid = _characterWrapper && (object)_characterWrapper.CurrentAnimationSet == (object)ANIMSET_IDLE && !_characterWrapper.IsAnimationSetInterrupted();
                if (isValid)
                {
                    PlayOneTimeAnimation(Random.value > 0.5f ? "idle_01" : "idle_02");
                }
            }
        }
	}
}
