/*
 * Runs the new-city guide and then the split-city guide, each only when its own check says it is
 * needed, and waits for the first guide to finish before the second check is made.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupGuideToOtherCityCommand : AsyncCommand
    {
        protected override IEnumerator Run()
        {
            //  try guiding player to New City
            bool isGuideToNewCityRequired = _commandFactory
                .Get<IsGuideToNewCityRequiredCommand>()
                .Execute();
            if (isGuideToNewCityRequired)
            {
                yield return _commandFactory.Get<GuidePlayerToNewCityCommand>()
                    .ExecuteAsync();
            }

            //  try guiding player to Split City
            bool isGuideToSplitCityRequired = _commandFactory
                .Get<IsGuideToSplitCityRequiredCommand>()
                .Execute();
            // This check is evaluated only after the new-city guide has completed, not at the
            // start of Run.
            if (isGuideToSplitCityRequired)
            {
                yield return _commandFactory.Get<GuidePlayerToSplitCityCommand>()
                    .ExecuteAsync();
            }
        }
    }
}
