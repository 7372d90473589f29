
/*
 * Holds a newspaper flag, off by default, and an art scene name, null by default.
 */
namespace fenlevio.application
{
	public class LoadingScreenModel : IInjectable
	{
		public bool nextLoadingSceneUseNewsPaper = false;
		public string nextLoadingArtSceneName = null;
	}
}
