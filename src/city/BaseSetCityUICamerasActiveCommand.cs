/*
 * Shared helper for the city UI camera commands. It fetches the resource bar and city UI scene
 * roots and switches both UI camera objects on or off together.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{

	public abstract class BaseSetCityUICamerasActiveCommand : BaseCommand
	{

		protected void SetCityUICamerasActive(bool active)
		{
			ResourceBarRoot resourceBarRoot = SceneRoot.GetInstance<ResourceBarRoot>();
			resourceBarRoot.uiCamera.gameObject.SetActive(active);
			CityUIRoot cityUIRoot = SceneRoot.GetInstance<CityUIRoot>();
			cityUIRoot.uiCamera.gameObject.SetActive(active);
		}

	}
}
