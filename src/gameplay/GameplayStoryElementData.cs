/*
 * Data for one story element; its type picks which prefab the engine instantiates.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class GameplayStoryElementData : BehaviourData<GameplayStoryElementBehaviour>
    {
        public GameplayStoryElementType elementType;
    }
}
