/*
 * Enumerates three boost kinds numbered 0 to 2 for a sub-quest, plus Any as 3.
 */
namespace fenlevio.application
{
    public enum BoostSubQuestType
    {
        RemoveHinge = 0,
        Fireball = 1,
        BombRush = 2,
        Any = 3
    }
}
