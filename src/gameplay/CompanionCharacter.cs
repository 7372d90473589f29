/*
 * Drives the companion's Spine character. It adopts a loaded character, finds which optional
 * fidget and celebration animations the skeleton actually has, and maps win, lose, cheer, spawn
 * and ducking requests onto animation sets or one-shot interruptions. SetupWithSpineCharacter must
 * run first. Until then the wrapper is null, so the play methods do nothing, and cheering only
 * finds an empty list. After setup, a coroutine keeps inserting fidgets whenever the character has
 * settled back into its idle set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class CompanionCharacter : MonoBehaviour
    {
        public UnityEngine.Transform improvedCharacterContainer;
        private SpineCharacterWrapper _characterWrapper;

        private const int MESH_SORTING_ORDER_IN_LAYER = 50;
        private bool _isDucking = false;

        private const int MAX_ANIM_NUMBER = 5;

        /// <summary>
        /// IdleRoutine compares the wrapper's current set against this field. Idle must therefore
        /// always be requested with this same instance, as PlayIdleAnimation and LeaveDuckingState
        /// do.
        /// </summary>
        private readonly SpineCharacterAnimationSet ANIMSET_IDLE = new SpineCharacterAnimationSet(null, "idle_main_loop");
        private readonly SpineCharacterAnimationSet ANIMSET_WIN = new SpineCharacterAnimationSet("celebrate_end_of_game_in", "celebrate_end_of_game_loop");
        private readonly SpineCharacterAnimationSet ANIMSET_LOSE = new SpineCharacterAnimationSet("sad_end_of_game");
        private readonly SpineCharacterAnimationSet ANIMSET_PROTECT = new SpineCharacterAnimationSet("protect_in", "protect_idle", "protect_out");

        private readonly List<string> _fidgetAnimations = new List<string>();
        private readonly List<string> _celebrationsInGame = new List<string>();

        /// <summary>
        /// Reparents the character under the container, keeping its local transform. It builds the
        /// animation lists before the idle coroutine starts reading them.
        /// </summary>
        public void SetupWithSpineCharacter(SpineCharacterWrapper character)
        {
            _characterWrapper = character;
            _characterWrapper.transform.SetParent(improvedCharacterContainer, false);
            _characterWrapper.gameObject.SetActive(true);

            _characterWrapper.SetOrderInLayer(MESH_SORTING_ORDER_IN_LAYER);
            PopulateRandomAnimationLists();
            StartCoroutine(IdleRoutine());
        }

        public void PlayIdleAnimation()
        {
            PlayAnimationSet(ANIMSET_IDLE);
        }

        public void PlayWinAnimation()
        {
            PlayAnimationSet(ANIMSET_WIN, true);
        }

        public void PlayLoseAnimation()
        {
            PlayAnimationSet(ANIMSET_LOSE);
        }

        public void PlayCheerAnimation()
        {
            // A skeleton with no celebration animations makes cheering a no-op.
            if (_celebrationsInGame.Count > 0)
            {
                PlayOneTimeAnimation(_celebrationsInGame.Any());
            }
        }

        public void PlaySpawnAnimation()
        {
            PlayOneTimeAnimation("power_up");
        }

        public bool IsDucking
        {
            get { return _isDucking; }
            // Only a change of value switches animation; setting the current value again does
            // nothing.
            set
            {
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

        private void PopulateRandomAnimationLists()
        {
            _fidgetAnimations.Clear();
            _celebrationsInGame.Clear();

            // Indices 0 through MAX_ANIM_NUMBER inclusive are probed, so six candidate names per
            // list. Names missing from the skeleton are skipped.
            for (int i = 0; i <= MAX_ANIM_NUMBER; i++)
            {
                IfAnimationExistsAddToList(SpineCharacterAnimations.Companion.CreateIdleAnimName(i), _fidgetAnimations);
            }
            
            for (int i = 0; i <= MAX_ANIM_NUMBER; i++)
            {
                IfAnimationExistsAddToList(SpineCharacterAnimations.Companion.CreateCelebrateAnimName(i), _celebrationsInGame);
            }
        }

        private void IfAnimationExistsAddToList(string animationName, List<string> animationList)
        {
            if (_characterWrapper.skeletonAnimation.Skeleton.Data.Animations.Exists(a => a.Name == animationName))
            {
                animationList.Add(animationName);
            }
        }

        /// <summary>
        /// After a 3 second start delay, each cycle plays one fidget and waits until the character
        /// is back in uninterrupted idle. It then waits a random 3 to 10 seconds and checks for
        /// idle again, so a fidget only starts while idle plays uninterrupted.
        /// </summary>
        private IEnumerator IdleRoutine()
        {
            yield return new WaitForSeconds(3.0f);

            while (_characterWrapper.IsAnimationSetInterrupted() || _characterWrapper.CurrentAnimationSet != ANIMSET_IDLE)
            {
                yield return null;
            }

            while (true)
            {

                if (_fidgetAnimations.Count > 0)
                {
                    PlayOneTimeAnimation(_fidgetAnimations.Any());
                }

                while (_characterWrapper.IsAnimationSetInterrupted() || _characterWrapper.CurrentAnimationSet != ANIMSET_IDLE)
                {
                    yield return null;
                }

                var waitTime = Random.Range(3.0f, 10.0f);
                yield return new WaitForSeconds(waitTime);

                while (_characterWrapper.IsAnimationSetInterrupted() || _characterWrapper.CurrentAnimationSet != ANIMSET_IDLE)
                {
                    yield return null;
                }
            }
        }

        private void EnterDuckingState()
        {
            PlayAnimationSet(ANIMSET_PROTECT, true);
            _isDucking = true;
        }

        private void LeaveDuckingState()
        {
            PlayAnimationSet(ANIMSET_IDLE);
            _isDucking = false;
        }

        private void PlayAnimationSet(SpineCharacterAnimationSet animationSet, bool skipExitAnimation = false)
        {
            // Calls made before SetupWithSpineCharacter are silently dropped.
            if (_characterWrapper != null)
            {
                _characterWrapper.SwitchToAnimationSet(animationSet, skipExitAnimation);
            }
        }

        private void PlayOneTimeAnimation(string animationName)
        {
            if (_characterWrapper != null)
            {
                _characterWrapper.InterruptWithOneShotAnimation(animationName);
            }
        }
    }
}
