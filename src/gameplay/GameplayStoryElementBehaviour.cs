/*
 * Base class for story element views bound to GameplayStoryElementData. Each subclass places
 * itself from a transform config and supplies show and hide coroutines, which the story element
 * engine starts.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public abstract class GameplayStoryElementBehaviour : DataBehaviour<GameplayStoryElementData>
    {
        public abstract void ApplyTransformConfig(TransformConfig transformConfig);
        public abstract IEnumerator ActivateRoutine();
        public abstract IEnumerator DeactivateRoutine();
    }
}
