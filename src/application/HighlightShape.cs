/*
 * Enumerates highlight shapes, RoundRect (0) and Circle (1), which IHighlightPanel configuration
 * takes.
 */
namespace fenlevio.application
{
    public enum HighlightShape
    {
        RoundRect = 0,
        Circle
    }
}
