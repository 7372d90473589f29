/*
 * Map UI tab root exposing the serialized notification settings content through Content; the
 * settings tab opens it as a sub-page.
 */
namespace fenlevio.city
{
    public class NotificationSettingsMapUITabRoot : BaseMapUITabRoot
    {
        public NotificationSettingsMapUITabContent content;

        public override IMapUITabContent Content
        {
            get
            {
                return content;
            }
        }
    }
}
