/*
 * Config lookup that returns the description entry for a TimedRewardType.
 */
namespace fenlevio.application
{
    public interface ITimedRewardDescriptionConfig : IInjectable
    {
        TimedRewardDescriptionConfigEntry GetConfigTimedRewardItemType(TimedRewardType type);
    }
}
