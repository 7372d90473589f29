/*
 * Drives a loaded Spine character during tutorial speech. It parents the character under itself,
 * chooses the talk and idle animations, and loops the voice sound while the talk animation plays,
 * cycling through the sound's variations.
 */
using UnityEngine;

using System;
using System.Collections;
using fenlevio.foundation;
using fenlevio.gameplay;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace fenlevio.application
{
	public class TutorialCharacter : MonoBehaviour
	{
		public struct Data
		{
			public int characterSoundVariations;
			public string characterSoundId;
			public SpineCharacterWrapper characterWrapper;
            public string TalkAnimationOverrideId;
            public string IdleAnimationOverrideId;
		}

		/// <summary>
		/// Non-null while the voice loop runs, so a repeated intro call doesn't start a second
		/// loop.
		/// </summary>
		private Coroutine _characterSoundTalkingLoop;
		private SpineCharacterAnimationSet _animationSet;
		private Data _characterData;
		private string _talkAnimation;
		private int _currentMumbleVariation;

		public void ConfigureWithCharacter(Data characterData)
		{
			_characterData = characterData;
			var wrapper = characterData.characterWrapper;
			// worldPositionStays is false, so the character keeps its local offset under this
			// object.
			wrapper.transform.SetParent(transform, false);
			wrapper.skeletonAnimation.SetUpdate(true);
			wrapper.gameObject.SetActive(true);
			if(wrapper)
			{
                // Override ids win when non-empty; otherwise the animations named talk and idle
                // are used.
                this._talkAnimation = !string.IsNullOrEmpty(characterData.TalkAnimationOverrideId) ? characterData.TalkAnimationOverrideId : "talk";
                var idleAnimationId = !string.IsNullOrEmpty(characterData.IdleAnimationOverrideId) ? characterData.IdleAnimationOverrideId : "idle";
                _animationSet = new SpineCharacterAnimationSet(_talkAnimation, idleAnimationId, null);
			}
		}

		public void PlayTalkIntroAnimation(bool isSpeechDelayed)
		{
			var wrapper = _characterData.characterWrapper;
			if(wrapper)
			{
				wrapper.SwitchToAnimationSet(_animationSet, false);

				if(_characterSoundTalkingLoop == null)
				{
					PlayTalkingSound(isSpeechDelayed);
				}
			}
		}

		protected void OnDestroy()
		{
			// AudioEngine may already be gone during teardown, so the voice is faded out only if
			// it exists.
			if(AudioEngine.Instance != null)
			{
				AudioEngine.Instance.StopSFXWithFadeOut(_characterData.characterSoundId, 0.1f);
			}
		}

		private void PlayTalkingSound(bool isSpeechDelayed)
		{
			_characterSoundTalkingLoop = StartCoroutine(PlayTalkingSoundRoutine(isSpeechDelayed));
		}

		private IEnumerator PlayTalkingSoundRoutine(bool isSpeechDelayed)
		{
			// Starts at a random variation in [0, characterSoundVariations).
			_currentMumbleVariation = UnityEngine.Random.Range(0, _characterData.characterSoundVariations);

			if (isSpeechDelayed)
			{
				yield return new WaitForSecondsRealtime(0.4f);
			}

			// Runs until the talk animation stops, calling PlaySFX every frame. When the current
			// variation is no longer playing, the next one is used, wrapping around: with 3
			// variations, 2 goes to 0.
			while(_characterData.characterWrapper.IsAnimationActive(_talkAnimation))
			{
				AudioEngine.Instance.PlaySFX(_characterData.characterSoundId, false, _currentMumbleVariation, 1.0f, 1.0f, true);

				yield return null;

				if (!AudioEngine.Instance.IsSFXPlaying(_characterData.characterSoundId, _currentMumbleVariation))
				{
					_currentMumbleVariation += 1;
					_currentMumbleVariation %= _characterData.characterSoundVariations;
				}
			}

			AudioEngine.Instance.StopSFXWithFadeOut(_characterData.characterSoundId, 0.1f);
			// Cleared so the next PlayTalkIntroAnimation can start a new loop.
			_characterSoundTalkingLoop = null;
		}
	}
}
