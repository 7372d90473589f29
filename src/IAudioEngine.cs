/*
 * Declares an injectable engine for sound effects and music, addressed by string sound id and
 * variation index. Its library is built from SoundsCollection objects that can be registered,
 * unregistered or cleared as a whole.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio
{
    public interface IAudioEngine : IBaseEngine, IInjectable
    {
        void RegisterSoundsCollection(SoundsCollection collection);
        void UnregisterSoundsCollection(SoundsCollection collection);
        void ClearAudioLibrary();

        /// <summary>
        /// By default the sound uses variation 0, pitch 1 and volume 1, with no ducking. The
        /// returned handle is the one WaitForSfxToFinish accepts.
        /// </summary>
        PlayingSoundHandle PlaySFX(string soundId, bool duck = false, int variationIndex = 0, float pitch = 1f,
            float volume = 1f, bool isIgnoredIfAlreadyPlaying = false);

        /// <summary>
        /// Returns a Unity Coroutine, so a caller can yield on it inside its own coroutine.
        /// </summary>
        Coroutine WaitForSfxToFinish(PlayingSoundHandle handle);
        void StopSFX(string soundId, int variationIndex = 0);
        void PlayMusic(string soundId, int variationIndex = 0, float pitch = 1f, float volume = 1f);
        void FadeMusic(string soundId, int variationIndex = 0, float endVolume = 0f);
        void SetAudioToLow();
        void ResumeLoweredAudio();
        /// <summary>
        /// Each toggle takes the target on or off state and an optional fade duration, which
        /// defaults to 0. IsMusicOn and IsSfxOn report the current state.
        /// </summary>
        void ToggleSfxVolume(bool target, float fadeDuration = 0f);
        void ToggleMusicVolume(bool target, float fadeDuration = 0f);
        bool IsMusicOn();
        bool IsSfxOn();
    }
}
