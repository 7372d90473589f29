using System;
using System.Diagnostics;
using fenlevio.foundation;
using fenlevio.application;

#pragma warning disable 162

namespace fenlevio.city
{
	public class DeactivateCityUICamerasCommand : BaseSetCityUICamerasActiveCommand
	{

		[Inject]
		protected UserDataModel _userDataModel;


		public void Execute()
		{
			var shouldSkip = false;

#if SPIRIT_BUBBLES_CI
			CI_CheckSkipTutorial(ref shouldSkip, "SupplyDemandGame");
#endif

			if (!_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CITY_UI) && !shouldSkip)
			{
				SetCityUICamerasActive(false);
			}
		}

		[Conditional("SPIRIT_BUBBLES_CI")]
		protected void CI_CheckSkipTutorial(ref bool shouldSkip, string tutorialId)
		{
			shouldSkip = DebugOptions.Instance.tutorialsToIgnore.Contains(tutorialId);
		}
	}
}
