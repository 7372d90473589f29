/*
 * Map UI tab root that exposes its assigned language tab content through the Content property.
 */
namespace fenlevio.city
{
	public class LanguageMapUITabRoot : BaseMapUITabRoot
	{
		public LanguageMapUITabContent content;

		public override IMapUITabContent Content
		{
			get { return content; }
		}
	}
}
