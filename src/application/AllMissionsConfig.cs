/*
 * Declares an empty class marked serializable, so it holds no data of its own.
 */
namespace fenlevio.application
{
	[System.Serializable]
	public class AllMissionsConfig
	{
	}
}
