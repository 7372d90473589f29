/*
 * Finishes a city tutorial by resolving its command type, unlocking every feature that command
 * lists, then marking the tutorial complete by id.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CompleteCityTutorialWithFeaturesCommand : BaseCommand
    {
        public void Execute(BaseCityTutorial tutorial)
        {
            var tutorialCommand = _commandFactory.Get(tutorial.commandType) as BaseTutorialCommand;
            if (tutorialCommand != null)
            {
                foreach (var unlockFeatureType in tutorialCommand.FeatureUnlocks)
                {
                    _commandFactory.Get<UnlockFeatureCommand>().Execute(unlockFeatureType);
                }
            }
            else
            {
                SBDebug.LogError("Tutorial command type is no BaseTutorialCommand", tutorial.commandType.ToString());
            }
            
            // This runs even when the cast failed, so such a tutorial is marked complete with no
            // features unlocked.
            _commandFactory.Get<CompleteTutorialCommand>().Execute(tutorial.tutorialId);
        }
    }
}
