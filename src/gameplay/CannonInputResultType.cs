/*
 * Outcomes of cannon input handling, with None as the zero value for no action.
 */
namespace fenlevio.gameplay
{
    public enum CannonInputResultType
    {
        None,
        Aim,
        Shoot,
        AimAndShoot,
        PauseAiming,
        StopAiming,
        SwapBubbles
    }
}
