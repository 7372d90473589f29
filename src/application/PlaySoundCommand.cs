using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
  public class PlaySoundCommand : BaseCommand
  {
    [Inject] protected IAudioEngine _audioEngine;

    public struct Data
    {
      public bool isSFX;
      public string soundId;
      public int variationIndex;
      public float volume;
      public float pitch;
      public bool duck;
      public bool ignoreIfAlreadyPlaying;

      /// <summary>
      /// Sets up the command to play a Sound Effect variation.
      /// </summary>
      /// <param name="volume">defaults to 1</param>
      /// <param name="pitch">defaults to 1</param>
      /// <param name="variationsCount">number of different variations of the sound, it will play one of them at random</param>
      /// <param name="ignoreIfAlreadyPlaying">should not play if another instance of this sound is playing</param>
      public Data ConfigureAsSFX(string soundId, float volume = 1, float pitch = 1, int variationsCount = 1, bool ignoreIfAlreadyPlaying = false)
      {
        // Random.Range with ints excludes the upper bound, so variationsCount 3 gives 0, 1 or 2; a
        // count of 1 always gives 0.
        var variationIndex = Random.Range(0, variationsCount);
        return ConfigureAsSFXVariation(soundId, variationIndex, volume, pitch, ignoreIfAlreadyPlaying);
      }

      public Data ConfigureAsSFXVariation(string soundId, int variationIndex, float volume = 1, float pitch = 1, bool ignoreIfAlreadyPlaying = false)
      {
        isSFX = true;
        this.soundId = soundId;
        this.variationIndex = variationIndex;
        this.volume = volume;
        this.pitch = pitch;
        // Sound effects configured here are never ducked.
        this.duck = false;
        this.ignoreIfAlreadyPlaying = ignoreIfAlreadyPlaying;
        return this;
      }

      public Data ConfigureAsMusic(string soundId, float volume = 1, float pitch = 1)
      {
        // Music leaves variationIndex, duck and ignoreIfAlreadyPlaying as they were, so reusing a
        // Data set up for an effect carries its variation index into PlayMusic.
        isSFX = false;
        this.soundId = soundId;
        this.volume = volume;
        this.pitch = pitch;
        return this;
      }
    }

    public void Execute(string soundId, bool isSFX = true)
    {
      // Plays variation 0 at full volume and normal pitch, without ducking.
      Execute(new Data{
        isSFX = isSFX, soundId = soundId, variationIndex = 0, volume = 1, pitch = 1, duck = false, ignoreIfAlreadyPlaying = false
      });
    }

    public void Execute(Data data)
    {
      if (data.isSFX)
      {
        _audioEngine.PlaySFX(data.soundId, data.duck, data.variationIndex, data.pitch, data.volume, data.ignoreIfAlreadyPlaying);
      }
      else
      {
        _audioEngine.PlayMusic(data.soundId, data.variationIndex, data.pitch, data.volume);
      }
    }
  }

  public class StopSoundCommand : BaseCommand
  {
    [Inject] protected IAudioEngine _audioEngine;

    public void Execute(string soundId)
    {
      // The second argument is passed as 0.
      _audioEngine.StopSFX(soundId, 0);
    }
  }
}
