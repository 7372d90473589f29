/*
 * Turns on both city UI cameras through the shared base helper, passing true.
 */
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
	public class ActivateCityUICamerasCommand : BaseSetCityUICamerasActiveCommand
	{

		public void Execute()
		{
			SetCityUICamerasActive(true);
		}

	}
}
