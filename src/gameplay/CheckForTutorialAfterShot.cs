/*
 * Runs after a shot to decide whether to re-show the aim-here tutorial or an unlimited-boost
 * reminder. On levels that allow the light aim tutorial, it only reads the unaimed-shot streak
 * from the tutorials model and never reaches the boost branch. On other levels that have an
 * unlimited boost, it counts shots without boost use and fires a reminder every fifth shot,
 * resetting the count.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class CheckForTutorialAfterShot : BaseNoAllocCommand
    {
        [Inject]
        protected GameplayTutorialsModel _gameplayTutorialsModel;
        [Inject]
        protected CommandFactory _commandFactory;
        [Inject]
        protected LevelModel _levelModel;
        
        private const int REMIND_AFTER_SHOTS = 5;
        private const int MAX_AIMED_SHOT_AMOUNT = 4;

        public void Execute()
        {
            if (_levelModel.levelFeatureOverrides.IsSet(LevelFeatureOverride.AllowLightAimHereTutorial))
            {
                // The streak must exceed 4, so the fifth consecutive unaimed shot is the first to
                // trigger the light tutorial.
                if (_gameplayTutorialsModel.consecutiveUnAimedShotAmount > MAX_AIMED_SHOT_AMOUNT)
                {
                    _commandFactory.Get<TutorialAimHereCommand>().ExecuteAsync(isLight: true);
                }
            }
            else if (_gameplayTutorialsModel.unlimitedBoostType != BoostType.None)
            {
                _gameplayTutorialsModel.consecutiveShotsWithoutBoostUsage++;
                // Counts 1 to 4 do nothing. At 5 the counter returns to 0 and the reminder fires,
                // so the next reminder needs five more shots without the boost.
                if (_gameplayTutorialsModel.consecutiveShotsWithoutBoostUsage >= REMIND_AFTER_SHOTS)
                {
                    _gameplayTutorialsModel.consecutiveShotsWithoutBoostUsage = 0;
                    _commandFactory.Get<TutorialUnlimitedBoostReminder>().ExecuteAsync(_gameplayTutorialsModel.unlimitedBoostType);
                }
            }
        }
    }
}
