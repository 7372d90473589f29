/*
 * Scene root of a loaded overview background scene; it exposes that scene's theme background.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TimedEventSurvivalOverviewBackgroundRoot : SceneRoot
    {
        public SurvivalThemeBackground background;
    }
}
