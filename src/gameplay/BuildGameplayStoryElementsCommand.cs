/*
 * Creates each gameplay story element: data holding the element type is registered in the
 * reference map under the config id, then handed with its config to the story element engine.
 * Story element switch blocks in BuildLogicCommand look these entries up.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildGameplayStoryElementsCommand : BaseCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(
            IEnumerable<GameplayStoryElementConfig> storyElements, 
            LevelElementsReferenceMapping referenceMap)
        {
            foreach (var storyElementConfig in storyElements)
            {
                var data = new GameplayStoryElementData
                {
                    elementType = storyElementConfig.elementType
                };
                referenceMap.createdStoryElements[storyElementConfig.id] = data;
                _gameplayEngines.gameplayStoryElementEngine.CreateStoryElement(data, storyElementConfig);
            }
        }
    }
}
