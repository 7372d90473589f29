/*
 * Loads the rotating hinge Spine character through the general content loader, waits for the
 * operation to finish, then hands the result to the hinge engine. If no hinge engine exists by
 * then, the loaded character is not passed anywhere.
 */
namespace fenlevio.gameplay {
    using System.Collections;
    using application;
    using foundation;

    public class LoadRotatingHingeCharacterCommand : AsyncCommand {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected ContentService _contentService;

        protected override IEnumerator Run() {
            var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacterOperation(
                "RotatingHingeWormGameplay",
                "RotatingHingeWormGameplay"
            );

            yield return characterLoadOperation.Await();

            SpineCharacterWrapper character = characterLoadOperation.GetResult();

            if (_gameplayEngines.rotatingHingeEngine != null) {
                _gameplayEngines.rotatingHingeEngine.SetupWithSpineCharacter(character);
            }
        }
    }
}
