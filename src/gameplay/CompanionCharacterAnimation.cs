/*
 * Companion character animations; the first four share names and values with
 * CannonCharacterAnimation, and Spawn comes after them.
 */
namespace fenlevio.gameplay
{
    public enum CompanionCharacterAnimation
    {
        Idle,
        Cheer,
        Winning,
        Losing,
        Spawn
    }
}
