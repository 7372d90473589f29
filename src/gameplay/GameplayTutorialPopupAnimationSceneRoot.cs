/*
 * Scene root carrying a public reference to a tutorial scene animator.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayTutorialPopupAnimationSceneRoot : SceneRoot
    {
        public TutorialSceneAnimator sceneAnimator;
    }
}
