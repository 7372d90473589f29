/*
 * Runs the monument churn prediction after a gameplay result, but only on the first win of a node
 * that carries level info and is a monument or roadblock. The node path and its localization key
 * come from the start parameters. Any exception from the prediction is logged with the node path
 * and not rethrown, so result handling goes on.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class PredictMonumentChurnCommand : BaseCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute(GameplayResultsParameters gameplayResultsParameters)
        {
            city.NodePath nodePath = gameplayResultsParameters.startParameters.tierPath.nodePath;
            
            // The null check comes before the flag reads, so a result without level info never
            // touches cityLevelNodeInfo members.
            if (gameplayResultsParameters.startParameters.cityLevelNodeInfo != null && gameplayResultsParameters.isFirstWin && gameplayResultsParameters.startParameters.cityLevelNodeInfo.isMonumentOrRoadblock)
            {
                try
                {
                    _commandFactory.Get<CalculateAndSetMonumentChurnPredictionCommand>().Execute(nodePath, gameplayResultsParameters.startParameters.cityLevelNodeInfo.monumentOrRoadblockLocaKey);
                }
                catch(Exception e)
                {
                    SBDebug.LogError(e, $"Exception when attempting to calculate churn prediction for: {nodePath}");
                }
            }
        }
    }
}
