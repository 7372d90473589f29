/*
 * Fades the gameplay background music to the given end volume through the audio engine.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class FadeGameplayBackgroundMusicCommand : BaseCommand
	{
		[Inject]
		protected IAudioEngine _audioEngine;

		public void Execute(float endVolume)
		{
			_audioEngine.FadeMusic(Sounds.Music.GAMEPLAY_BACKGROUND_MUSIC, 0, endVolume);
		}
	}
}
