/*
 * Separates a building selection from an upgrade button selection, and is paired with a NodePath
 * in ICityEngine.BuildingSelectedSignal.
 */
namespace fenlevio.city
{
	public enum BuildingSelectionType
	{
		Building,
		UpgradeButton
	}
}
