/*
 * Read-only treasure hunt progress that gives the number of levels beaten.
 */
namespace fenlevio.application
{
    public interface ITreasureHuntProgressReadonly
    {
        int GetNumLevelsBeaten();
    }
}
