/*
 * Declares a read view of one level: its highest beaten tier and high score.
 */
namespace fenlevio.application
{
    public interface ILevelProgressReadonly
    {
        int GetHighestBeatenTier();
        int GetHighscore();
    }
}
