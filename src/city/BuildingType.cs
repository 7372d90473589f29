/*
 * Building categories with None as the default zero value.
 */
namespace fenlevio.city
{
	public enum BuildingType
	{
		None,
		Factory,
		Monument,
		Restaurant,
		Trader,
		Roadblock
	}
}
