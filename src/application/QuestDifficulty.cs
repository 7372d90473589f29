/*
 * Quest difficulty levels, which serve as keys for the current quests in IQuestProgressReadonly.
 */
namespace fenlevio.application
{
    public enum QuestDifficulty
    {
        Easy = 0,
        Medium = 1,
        Hard = 2
    }
}
