/*
 * Kinds of building element, with implicit values starting at ConstructionSite = 0.
 */
namespace fenlevio.city
{
	public enum BuildingElementType
	{
		ConstructionSite,
		BlockingConstructionSite,
		CrimeScene,
		TraderShop,
		ResourceProgressBar
	}
}
