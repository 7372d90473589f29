/*
 * Map UI tab root whose Content property exposes the serialized SettingsMapUITabContent for the
 * settings tab.
 */
namespace fenlevio.city
{
    public class SettingsMapUITabRoot : BaseMapUITabRoot
    {
        public SettingsMapUITabContent content;

        public override IMapUITabContent Content
        {
            get
            {
                return content;
            }
        }
    }
}
