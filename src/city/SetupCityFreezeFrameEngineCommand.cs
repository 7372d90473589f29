/*
 * When the cityFreezeFrame flag is on, gives the injected city freeze-frame engine to the modal
 * dialog model; otherwise it leaves the model's engine as it was.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class SetupCityFreezeFrameEngineCommand : BaseCommand
	{
		/// <summary>
		/// These three fields are marked for injection, and Execute reads them.
		/// </summary>
		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected ModalDialogModel _modalDialogModel;

		[Inject]
		protected ICityFreezeFrameEngine _cityFreezeFrameEngine;

		public SetupCityFreezeFrameEngineCommand() {}

		public void Execute()
		{
			if (_featureFlags.cityFreezeFrame)
			{
				_modalDialogModel.freezeFrameEngine = _cityFreezeFrameEngine;
			}
		}
	}
}
