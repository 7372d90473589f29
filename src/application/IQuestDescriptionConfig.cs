/*
 * Quest description lookup keyed by a QuestType together with a string subtype.
 */
namespace fenlevio.application
{
    public interface IQuestDescriptionConfig
    {
        QuestDescriptionConfigEntry GetConfigForQuestSubtype(QuestType type, string subQuestType);
    }
}
