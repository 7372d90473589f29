/*
 * Declares an injectable config that maps a CityBadge.Type to its description entry and a
 * completed or uncompleted state to a Color.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface ICityBadgeDescriptionConfig : IInjectable
    {
        CityBadgeDescriptionConfigEntry GetDescriptionForType(CityBadge.Type type);
        Color GetColor(bool isCompleted);
    }
}
