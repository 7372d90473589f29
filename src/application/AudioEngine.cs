/*
 * Keeps a bookkeeping model of playback without producing any sound. Registered collections are
 * flattened into an id-to-clips library. PlaySFX records each effect under a new handle with a
 * computed end time, and the wait, stop and query methods read or prune that table. Finished
 * effects are pruned lazily, only inside PlaySFX and IsSFXPlaying, not every frame. Music is
 * tracked as a single current id, variation and volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio
{
	/// <summary>
	/// Plays sound effects and music by id from the registered sound collections. Nothing is
	/// heard here: the engine keeps what plays, for how long (the clip's length), at which volume,
	/// and whether sfx and music are switched on.
	/// </summary>
	public class AudioEngine : BaseEngine, IAudioEngine
	{
		/// <summary>
		/// Factor applied to an effect's volume while audio is lowered or the call asks to duck,
		/// e.g. volume 0.8 is stored as 0.24.
		/// </summary>
		private const float LOWERED_VOLUME = 0.3f;

		/// <summary>
		/// Awake sets it, so the last engine to wake wins; OnDestroy clears it only while it still
		/// points at this engine, so a newer engine is not erased.
		/// </summary>
		public static AudioEngine Instance { get; private set; }

		private class PlayingSound
		{
			public string soundId;
			public int variationIndex;
			public float endTime;
			public float volume;
		}

		private readonly List<SoundsCollection> _collections = new List<SoundsCollection>();
		private readonly Dictionary<string, List<AudioClip>> _library = new Dictionary<string, List<AudioClip>>();
		/// <summary>
		/// One entry per handle returned by PlaySFX; an entry leaves the table when its end time
		/// passes, when it is stopped, or when sfx are switched off or the library is cleared.
		/// </summary>
		private readonly Dictionary<PlayingSoundHandle, PlayingSound> _playingSfx = new Dictionary<PlayingSoundHandle, PlayingSound>();

		private bool _sfxOn = true;
		private bool _musicOn = true;
		private bool _lowered;
		private string _musicId;
		private int _musicVariation;
		private float _musicVolume;

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		public void RegisterSoundsCollection(SoundsCollection collection)
		{
			if (collection == null || _collections.Contains(collection))
			{
				return;
			}
			_collections.Add(collection);
			RebuildLibrary();
		}

		public void UnregisterSoundsCollection(SoundsCollection collection)
		{
			if (_collections.Remove(collection))
			{
				RebuildLibrary();
			}
		}

		public void ClearAudioLibrary()
		{
			_collections.Clear();
			_library.Clear();
			// Dropping tracked effects here also ends every running WaitForSfxToFinish on its next
			// frame.
			_playingSfx.Clear();
		}

		public PlayingSoundHandle PlaySFX(string soundId, bool duck = false, int variationIndex = 0, float pitch = 1f,
			float volume = 1f, bool isIgnoredIfAlreadyPlaying = false)
		{
			// Pruning first keeps isIgnoredIfAlreadyPlaying from being blocked by an effect whose
			// end time has already passed.
			RemoveFinishedSfx();
			AudioClip clip = GetClip(soundId, variationIndex);
			// No handle is returned for an unknown id or while sfx are off; WaitForSfxToFinish
			// with that null handle finishes at once.
			if (clip == null || !_sfxOn)
			{
				return null;
			}
			if (isIgnoredIfAlreadyPlaying)
			{
				foreach (PlayingSound sound in _playingSfx.Values)
				{
					if (sound.soundId == soundId && sound.variationIndex == variationIndex)
					{
						return null;
					}
				}
			}
			// The duration scales with pitch: a 2 s clip at pitch 2 lasts 1 s, and a pitch of zero
			// or below keeps the clip length.
			float duration = pitch > 0f ? clip.length / pitch : clip.length;
			PlayingSoundHandle handle = new PlayingSoundHandle();
			_playingSfx[handle] = new PlayingSound
			{
				soundId = soundId,
				variationIndex = variationIndex,
				endTime = Time.realtimeSinceStartup + duration,
				volume = volume * (_lowered || duck ? LOWERED_VOLUME : 1f)
			};
			return handle;
		}

		public Coroutine WaitForSfxToFinish(PlayingSoundHandle handle)
		{
			return StartCoroutine(WaitForSfxRoutine(handle));
		}

		private IEnumerator WaitForSfxRoutine(PlayingSoundHandle handle)
		{
			PlayingSound sound;
			// The loop stops when the entry is gone (stopped, switched off, cleared) or its end
			// time has passed; the entry is then removed either way.
			while (handle != null && _playingSfx.TryGetValue(handle, out sound) && Time.realtimeSinceStartup < sound.endTime)
			{
				yield return null;
			}
			if (handle != null)
			{
				_playingSfx.Remove(handle);
			}
		}

		public void StopSFX(string soundId, int variationIndex = 0)
		{
			List<PlayingSoundHandle> stopped = new List<PlayingSoundHandle>();
			foreach (KeyValuePair<PlayingSoundHandle, PlayingSound> pair in _playingSfx)
			{
				if (pair.Value.soundId == soundId && pair.Value.variationIndex == variationIndex)
				{
					stopped.Add(pair.Key);
				}
			}
			foreach (PlayingSoundHandle handle in stopped)
			{
				_playingSfx.Remove(handle);
			}
		}

		public bool IsSFXPlaying(string soundId, int variationIndex = 0)
		{
			RemoveFinishedSfx();
			foreach (PlayingSound sound in _playingSfx.Values)
			{
				if (sound.soundId == soundId && sound.variationIndex == variationIndex)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stops every variation of the sound once the fade is over.
		/// </summary>
		public void StopSFXWithFadeOut(string soundId, float fadeDuration)
		{
			// The fade can only shorten an effect: entries that already end sooner keep their own
			// end time, and a negative duration counts as zero.
			float endTime = Time.realtimeSinceStartup + Mathf.Max(0f, fadeDuration);
			foreach (PlayingSound sound in _playingSfx.Values)
			{
				if (sound.soundId == soundId && sound.endTime > endTime)
				{
					sound.endTime = endTime;
				}
			}
		}

		public void PlayMusic(string soundId, int variationIndex = 0, float pitch = 1f, float volume = 1f)
		{
			// An id with no clip leaves the current music untouched.
			if (GetClip(soundId, variationIndex) == null)
			{
				return;
			}
			_musicId = soundId;
			_musicVariation = variationIndex;
			_musicVolume = volume;
		}

		public void FadeMusic(string soundId, int variationIndex = 0, float endVolume = 0f)
		{
			if (_musicId == soundId && _musicVariation == variationIndex)
			{
				_musicVolume = endVolume;
				// Fading to zero or below clears the music id, so another fade on the same id then
				// does nothing.
				if (endVolume <= 0f)
				{
					_musicId = null;
				}
			}
		}

		public void SetAudioToLow()
		{
			_lowered = true;
		}

		public void ResumeLoweredAudio()
		{
			_lowered = false;
		}

		public void ToggleSfxVolume(bool target, float fadeDuration = 0f)
		{
			_sfxOn = target;
			if (!target)
			{
				// Effects dropped here are not restored when sfx are switched back on.
				_playingSfx.Clear();
			}
		}

		public void ToggleMusicVolume(bool target, float fadeDuration = 0f)
		{
			_musicOn = target;
		}

		public bool IsMusicOn()
		{
			return _musicOn;
		}

		public bool IsSfxOn()
		{
			return _sfxOn;
		}

		private AudioClip GetClip(string soundId, int variationIndex)
		{
			List<AudioClip> clips;
			if (soundId == null || !_library.TryGetValue(soundId, out clips) || clips.Count == 0)
			{
				return null;
			}
			// The variation index is clamped: with 3 clips, index 5 picks clip 2 and index -1
			// picks clip 0.
			return clips[Mathf.Clamp(variationIndex, 0, clips.Count - 1)];
		}

		private void RebuildLibrary()
		{
			_library.Clear();
			foreach (SoundsCollection collection in _collections)
			{
				if (collection.sounds == null)
				{
					continue;
				}
				foreach (SoundAndClipPair pair in collection.sounds)
				{
					if (pair != null && pair.id != null)
					{
						// Collections are walked in registration order, so when two of them share
						// an id the later one's clips win.
						_library[pair.id] = pair.clips;
					}
				}
			}
		}

		private void RemoveFinishedSfx()
		{
			float now = Time.realtimeSinceStartup;
			List<PlayingSoundHandle> finished = new List<PlayingSoundHandle>();
			foreach (KeyValuePair<PlayingSoundHandle, PlayingSound> pair in _playingSfx)
			{
				// An effect counts as finished from the moment the current time reaches its end
				// time.
				if (now >= pair.Value.endTime)
				{
					finished.Add(pair.Key);
				}
			}
			foreach (PlayingSoundHandle handle in finished)
			{
				_playingSfx.Remove(handle);
			}
		}
	}
}
