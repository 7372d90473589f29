/*
 * Maps each known UI scene root type to a fixed camera depth so the layers stack: city UI 1,
 * resource bar 2, gameplay UI 3, modal background 99, flying icons 1000.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.city
{
	public static class UICameraDepthHelper
	{
		public static int GetUICameraDepthViaSceneRoot(SceneRoot sceneRoot)
		{
			if (sceneRoot is CityUIRoot)
			{
				return 1;
			}

			if (sceneRoot is ResourceBarRoot)
			{
				return 2;
			}

			if (sceneRoot is GameplayUIRoot)
			{
				return 3;
			}

			if (sceneRoot is ModalDialogBackgroundRoot)
			{
				return 99;
			}

			if (sceneRoot is FlyingIconOverlayRoot)
			{
				return 1000;
			}

			SBDebug.LogError("Tried to get a camera depth with unknown scene root");
			return 0;
		}
	}
}
