/*
 * Declares an injectable config that returns a factory description by resource type. It also
 * declares the read view of one factory's progress that IBuildingProgressReadonly returns.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IFactoryDescriptionConfig : IInjectable
    {
        FactoryDescriptionConfigEntry GetDescriptionForType(Resource.Type type);
    }
    /// <summary>
    /// A factory reports its resource type, upgrade tier index, remaining upgrades, last use time
    /// and whether it is at the maximum upgrade tier.
    /// </summary>
    public interface IFactoryProgressReadonly
	{
		Resource.Type GetResourceType();
		int GetUpgradeTierIndex();
		int GetRemainingUpgrades();
		System.DateTime GetLastTimeUsed();
		bool IsAtMaxUpgradeTier();
	}
}
