/*
 * Read-only missions progress that returns badge progress for a given CityBadge.Type.
 */
namespace fenlevio.application
{
    using System;

    public interface IMissionsProgressReadonly
    {
        ICityBadgeProgressReadonly GetCityBadgeProgress(CityBadge.Type badgeType);
    }
}
