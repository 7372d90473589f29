/*
 * Starts the scene's win animation and returns its coroutine so callers can wait on it.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class CeremonialYouWonRoot : SceneRoot
	{
		public CeremonialYouWonAnimation ceremonialYouWonAnimation;

		public UnityEngine.Coroutine PlayCeremonial()
		{
			return ceremonialYouWonAnimation.Play();
		}
	}
}
