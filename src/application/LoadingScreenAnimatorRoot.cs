/*
 * Scene root that exposes a city loading screen animator and reports false for
 * HasLabelFontsLocalization.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
	public class LoadingScreenAnimatorRoot : SceneRoot
	{
		public BaseCityLoadingScreenAnimator animator;

		protected override bool HasLabelFontsLocalization => false;
	}
}
