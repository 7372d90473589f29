/*
 * Map UI tab root whose Content property exposes the serialized extras content component.
 */
namespace fenlevio.city
{
    public class ExtrasMapUITabRoot : BaseMapUITabRoot
    {
        public ExtrasMapUITabContent content;

        public override IMapUITabContent Content
        {
            get
            {
                return content;
            }
        }
    }
}
