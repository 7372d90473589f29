/*
 * Starts the gameplay background music by building a music-configured sound request and handing it
 * to the shared PlaySoundCommand.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay {
  public class PlayGameplayBackgroundMusicCommand : BaseNoAllocCommand {
    [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

    public void Execute() {
      var data = new PlaySoundCommand.Data().ConfigureAsMusic(Sounds.Music.GAMEPLAY_BACKGROUND_MUSIC, Sounds.Music.GAMEPLAY_MUSIC_VOLUME);
      _gameplayNoAllocCommands.PlaySoundCommand.Execute(data);
    }
  }
}
