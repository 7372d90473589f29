/*
 * Loads a Spine character asynchronously through the general content loader, waits for the load to
 * finish, and hands the result to the reactive bouncer engine.
 */
using fenlevio.application;
using System.Collections;

namespace fenlevio.gameplay.Controller
{
	public class SetupReactiveBouncerCharacterCommand : foundation.AsyncCommand
	{
		[Inject]
		protected ContentService _contentService;

		[Inject]
		protected GameplayEngines _gameplayEngines;

		protected override IEnumerator Run ()
		{
			IAssetLoadOperation<foundation.SpineCharacterWrapper> characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacterOperation("OwlGameplay", "OwlGameplay");
			yield return characterLoadOperation.Await();
			foundation.SpineCharacterWrapper character = characterLoadOperation.GetResult();
			// The load always runs, but the character is applied only when a reactive bouncer
			// engine exists.
			if (_gameplayEngines.reactiveBouncersEngine != null)
			{
				_gameplayEngines.reactiveBouncersEngine.SetupWithSpineCharacter(character);
			}
		}
	}
}
