/*
 * Plays three character speeches in a fixed order (beaver, raccoon, then sea lion), each waiting
 * for the previous one to finish. Only the sea lion's speech overrides its idle animation.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class CityTwentyEndOfStoryTutorialCommand : BaseTutorialCommand {
        protected override IEnumerator Run() {
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Beaver, L.Format(LocaKeys.CITY20_speech_city_intro_1));
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon, L.Format(LocaKeys.CITY20_speech_city_intro_2), default(TutorialCharacter.Data));
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.SeaLion, L.Format(LocaKeys.CITY20_speech_city_intro_3),
                new TutorialCharacter.Data() {IdleAnimationOverrideId = "idle_main_loop"});
        }
    }
}
