/*
 * Creates and drives story element views. Creation instantiates the prefab that matches the data's
 * type, parents it under the engine, places it, binds it to the data and leaves it inactive. Show
 * and hide look up the bound view and run its activate or deactivate routine as a coroutine, so an
 * element must be created before it is shown or hidden.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class GameplayStoryElementEngine : BaseHexGridEngine, IGameplayStoryElementEngine
    {
        public AimingArrowGameplayStoryElementBehaviour aimingArrowPrefab;
        public ExclamationMarksGameplayStoryElementBehaviour exclamationMarksPrefab;
        public ScrollBlockGameplayStoryElementBehaviour scrollBlockPrefab;

        public void CreateStoryElement(GameplayStoryElementData elementData, GameplayStoryElementConfig config)
        {
            GameplayStoryElementBehaviour elementBehaviour = InstantiateStoryElement(elementData.elementType);
            // Passing false keeps the prefab's local values relative to the engine instead of
            // preserving its world position.
            elementBehaviour.transform.SetParent(transform, false);
            
            elementBehaviour.ApplyTransformConfig(config.transform);
            BaseEngine.AttachBehaviourToData<GameplayStoryElementBehaviour, GameplayStoryElementData>(elementData, elementBehaviour);
            // The element starts hidden; ActivateRoutine turns it on.
            elementBehaviour.gameObject.SetActive(false);
        }
        
        public void ShowStoryElement(GameplayStoryElementData elementData)
        {
            GameplayStoryElementBehaviour elementBehaviour = BaseEngine.GetBehaviourFromData<GameplayStoryElementBehaviour>(elementData);
            // The coroutine runs on the engine rather than on the element, so it can start even
            // though the element's object is still inactive.
            StartCoroutine(elementBehaviour.ActivateRoutine());
        }

        public void HideStoryElement(GameplayStoryElementData elementData)
        {
            GameplayStoryElementBehaviour elementBehaviour = BaseEngine.GetBehaviourFromData<GameplayStoryElementBehaviour>(elementData);
            StartCoroutine(elementBehaviour.DeactivateRoutine());
        }

        private GameplayStoryElementBehaviour InstantiateStoryElement(GameplayStoryElementType elementType)
        {
            GameplayStoryElementBehaviour behaviour = null;
            
            // A type with no case here returns null, which CreateStoryElement dereferences right
            // away.
            switch (elementType)
            {
                case GameplayStoryElementType.AimingArrow:
                    behaviour = Instantiate(aimingArrowPrefab);
                    break;
                case GameplayStoryElementType.ExclamationMarks:
                    behaviour = Instantiate(exclamationMarksPrefab);
                    break;
                case GameplayStoryElementType.ScrollBlock:
                    behaviour = Instantiate(scrollBlockPrefab);
                    break;
            }

            return behaviour;
        }
    }
}
