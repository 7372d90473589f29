/*
 * Pairs an action type for the central play button with a target NodePath; a default value has the
 * action type None.
 */
namespace fenlevio.city
{
	public struct CentralPlayButtonAction
	{
		public CentralPlayButtonActionType actionType;
		public NodePath nodePath;
	}

	public enum CentralPlayButtonActionType
	{
		None,
		PlayNextLevel,
		BuildNextBuilding,
		GoToNextCity
	}
}
