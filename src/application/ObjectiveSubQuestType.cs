/*
 * Objective subtypes for quests, numbered explicitly from 0 to 4.
 */
namespace fenlevio.application
{
    public enum ObjectiveSubQuestType
    {
        GoldenHinges = 0,
        Balloon = 1,
        Collectibles = 2,
        Fire = 3,
        PigeonHouse = 4
    }
}
