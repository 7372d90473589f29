/*
 * Enumerates seven power-up kinds numbered 0 to 6 for a sub-quest, plus Any as 7.
 */
namespace fenlevio.application
{
    public enum ActivatePowerUpSubQuestType
    {
        Firecracker = 0,
        Bomb = 1,
        JumpingBomb = 2,
        FireBomb = 3,
        SuppressSpawn = 4,
        ColorSplash = 5,
        Arrow = 6,
        Any = 7
    }
}
