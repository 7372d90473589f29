/*
 * Switch that shows a fixed set of story elements when on and hides them when off. Setup wires the
 * base switch and then looks up each referenced element id among the already created elements, so
 * those elements must exist before this block is set up.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class GameplayStoryElementSwitchBlock : BaseLogicSwitchBlock
    {
        [Inject] protected GameplayEngines _gameplayEngines;

        private readonly List<GameplayStoryElementData> _controlledElements = new List<GameplayStoryElementData>();

        public void Setup(GameplayStoryElementSwitchConfig gameplayStoryElementSwitchConfig,
            LogicLineDeserializer logicLineDeserializer,
            Dictionary<int, GameplayStoryElementData> createdStoryElements)
        {
            SetupSwitchBase(gameplayStoryElementSwitchConfig, logicLineDeserializer);

            foreach (var controlledElementId in gameplayStoryElementSwitchConfig.storyElementRefs)
            {
                // The dictionary indexer throws KeyNotFoundException for an id that was never
                // created. A duplicate id adds the same element twice, so it is shown and hidden
                // twice.
                _controlledElements.Add(createdStoryElements[controlledElementId]);
            }
        }

        protected override void HandleOnInternal()
        {
            // Shows elements in config order; the off action walks the same list to hide them.
            foreach (var controlledElement in _controlledElements)
            {
                _gameplayEngines.gameplayStoryElementEngine.ShowStoryElement(controlledElement);
            }
        }

        protected override void HandleOffInternal()
        {
            foreach (var controlledElement in _controlledElements)
            {
                _gameplayEngines.gameplayStoryElementEngine.HideStoryElement(controlledElement);
            }
        }
    }
}
