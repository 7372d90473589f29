/*
 * Loads the pigeon objective Spine character through the general content loader and hands it to
 * the pigeon house engine once loading finishes.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SetupPigeonHouseCharacterCommand : AsyncCommand
	{
		[Inject] protected ContentService _contentService;
		[Inject] protected GameplayEngines _gameplayEngines;

		protected override IEnumerator Run()
		{
			IAssetLoadOperation<SpineCharacterWrapper> characterLoadOperation = _contentService
				.GetGeneralContentLoader()
				.LoadSpineCharacterOperation("PigeonObjectiveGameplay", "PigeonObjectiveGameplay");
			yield return characterLoadOperation.Await();

			// GetResult is read only after Await has been yielded on, so the engine receives the
			// loaded character.
			SpineCharacterWrapper character = characterLoadOperation.GetResult();
			_gameplayEngines.pigeonHouseEngine.SetupWithSpineCharacter(character);
		}
	}
}
