/*
 * Adds nothing to SegmentedConnectionConfig, so it stores just the two bubble references.
 */
namespace fenlevio.gameplay.config {
	
	[System.Serializable]
	public class RopeConfig : SegmentedConnectionConfig
	{
	}
}
