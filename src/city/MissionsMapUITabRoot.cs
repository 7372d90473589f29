/*
 * Map UI tab root whose Content property exposes the serialized MissionMapUITabContent for the
 * missions tab.
 */
namespace fenlevio.city
{
    public class MissionsMapUITabRoot : BaseMapUITabRoot
    {
        public MissionMapUITabContent content;

        public override IMapUITabContent Content
        {
            get
            {
                return content;
            }
        }
    }
}
