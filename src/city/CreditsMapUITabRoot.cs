/*
 * Map UI tab root whose Content property exposes the serialized credits content component.
 */
namespace fenlevio.city
{
    public class CreditsMapUITabRoot : BaseMapUITabRoot
    {
        public CreditsMapUITabContent content;

        public override IMapUITabContent Content
        {
            get
            {
                return content;
            }
        }
    }
}
