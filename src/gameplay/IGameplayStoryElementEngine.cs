/*
 * Story elements in gameplay: created from element data and a GameplayStoryElementConfig, then
 * shown or hidden through the same data object.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public interface IGameplayStoryElementEngine : IBaseEngine, IInjectable
    {
        void CreateStoryElement(GameplayStoryElementData elementData, GameplayStoryElementConfig config);

        void ShowStoryElement(GameplayStoryElementData elementData);

        void HideStoryElement(GameplayStoryElementData elementData);
    }
}
