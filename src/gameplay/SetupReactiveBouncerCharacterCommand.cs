/*
 * Loads the OwlGameplay Spine character asynchronously and, after the load completes, gives it to
 * the reactive bouncers engine.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SetupReactiveBouncerCharacterCommand : AsyncCommand
    {
        [Inject] protected ContentService _contentService;
        [Inject] protected GameplayEngines _gameplayEngines;

        protected override IEnumerator Run()
        {
            var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacterOperation("OwlGameplay", "OwlGameplay");
            yield return characterLoadOperation.Await();
            
            var character = characterLoadOperation.GetResult();
            
            // When no reactive bouncers engine exists, the loaded character is not passed to
            // anything.
            if(_gameplayEngines.reactiveBouncersEngine != null)
            {
                _gameplayEngines.reactiveBouncersEngine.SetupWithSpineCharacter(character);
            }
        }       
    }
}
