/*
 * Subtypes for the match-drop bubble color quest, numbered explicitly from Common = 0 to Any = 3.
 */
namespace fenlevio.application
{
    public enum MatchDropBubbleColorSubQuestType
    {
        Common = 0,
        Rare = 1,
        Epic = 2,
        Any = 3
    }
}
