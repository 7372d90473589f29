/*
 * Exposes the tutorial animation behaviour held by the loaded scene.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TimedEventSurvivalTutorialAnimationRoot : SceneRoot
    {
        public TimedEventSurvivalTutorialAnimationBehaviour animationBehaviour;
    }
}
