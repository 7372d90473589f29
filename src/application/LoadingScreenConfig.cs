/*
 * Holds two second thresholds that govern when loading-screen hints are hidden or shown.
 */
namespace fenlevio.application
{
	public class LoadingScreenConfig : IConfig
	{
		public float hideHintsWhenLessThanSeconds = 3f;
		public float showHintsWhenMoreThanSeconds = 4f;
	}
}
