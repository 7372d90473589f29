/*
 * Story element with no animation: it takes its placement from the config, and it shows or hides
 * by toggling its object, with each routine finishing in the same frame.
 */
using System.Collections;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class ScrollBlockGameplayStoryElementBehaviour : GameplayStoryElementBehaviour
    {
        public override void ApplyTransformConfig(TransformConfig transformConfig)
        {
            transformConfig.ApplyTo(transform);
        }

        public override IEnumerator ActivateRoutine()
        {
            gameObject.SetActive(true);
            yield break;
        }

        public override IEnumerator DeactivateRoutine()
        {
            gameObject.SetActive(false);
            yield break;
        }
    }
}
