/*
 * Asset holding the tutorial animation background sprite for each stage.
 * GetBackgroundSpriteForStage maps Stage1 and Stage2 to their sprites. Any other stage logs a
 * warning and returns null, so callers must handle a null sprite.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class TimedEventSurvivalThemeDescriptionConfig : ScriptableObject
    {
        public Sprite stage1TutorialAnimationBackgroundSprite;
        public Sprite stage2TutorialAnimationBackgroundSprite;

        public Sprite GetBackgroundSpriteForStage(TimedEventConstants.SurvivalStage stage)
        {
            switch (stage)
            {
                case TimedEventConstants.SurvivalStage.Stage1:     return stage1TutorialAnimationBackgroundSprite;
                case TimedEventConstants.SurvivalStage.Stage2:     return stage2TutorialAnimationBackgroundSprite;

                default:
                    SBDebug.LogWarning("Invalid stage provided for background sprite", stage.ToString());
                    return null;
            }
        }
    }
}
