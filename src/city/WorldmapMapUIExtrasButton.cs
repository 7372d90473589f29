/*
 * Extras button for the world map, locked unless more than one city is unlocked.
 */
using fenlevio.application;

namespace fenlevio.city
{
    public class WorldmapMapUIExtrasButton : BaseMapUIExtrasButton
    {
        public void Configure(IWorldProgressReadonly worldProgress)
        {
            bool isLocked = (worldProgress.GetCitiesUnlocked() <= 1);
            SetLocked(isLocked);
            
            if (!isLocked)
            {
                // An unlocked button gets the world-map subtitle.
                subTitleLabel.text = L.Format(LocaKeys.SETTINGS_tab_extras_worldmap_levels);
            }
        }
    }
}
