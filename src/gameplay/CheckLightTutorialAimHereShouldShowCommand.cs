/*
 * Runs the aim-here tutorial only when the level enables the light aim-here override and there
 * have been more than MAX_AIMED_SHOT_AMOUNT consecutive unaimed shots. With a limit of 4, the
 * fifth unaimed shot in a row is the first that qualifies.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class CheckLightTutorialAimHereShouldShowCommand: BaseNoAllocCommand {
		
		public const int MAX_AIMED_SHOT_AMOUNT = 4;

		[Inject] protected GameplayTutorialsModel _gameplayTutorialModel;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected LevelModel _levelModel;

		public void Execute () {
			if (_levelModel.levelFeatureOverrides.IsSet(fenlevio.gameplay.config.LevelFeatureOverride.AllowLightAimHereTutorial) &&
			    MAX_AIMED_SHOT_AMOUNT < _gameplayTutorialModel.consecutiveUnAimedShotAmount) {
				
				_commandFactory.Get<TutorialAimHereCommand>().ExecuteAsync(true);
			}
		}
	}
}
