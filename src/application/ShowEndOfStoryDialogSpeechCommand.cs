/*
 * Plays four character speech lines, each waiting for the previous one to finish. The raccoon
 * speaks, then Simon twice, then the raccoon again.
 */
using System.Collections;

namespace fenlevio.application
{
    public class ShowEndOfStoryDialogSpeechCommand : foundation.AsyncCommand
    {
        protected override IEnumerator Run()
        {
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.CITY19_speech_city_outro_1));

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Simon, L.Format(LocaKeys.CITY19_speech_city_outro_2), default(TutorialCharacter.Data), false);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Simon, L.Format(LocaKeys.CITY19_speech_city_outro_3), default(TutorialCharacter.Data), false);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.CITY19_speech_city_outro_4));
        }
    }
}
