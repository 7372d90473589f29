/*
 * Animation states for the cannon character; Idle is the zero value and so the default.
 */
namespace fenlevio.gameplay
{
    public enum CannonCharacterAnimation
    {
        Idle,
        Cheer,
        Winning,
        Losing
    }
}
