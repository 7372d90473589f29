/*
 * Works out the effective start kind, asking IsGuideToNewCityRequiredCommand only when the given
 * kind is None. For a guide-to-new-city start, it hides miniatures before the reveal once enough
 * cities are unlocked.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	public class PrepareMiniatureForRevealCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected IWorldHubEngine _worldHubEngine;

		public PrepareMiniatureForRevealCommand() : base() { }

		public void Execute(WorldHubStartParameter worldHubStartParameter)
		{
			// Peek the actual type of the WH startup by evaluating IsGuideToNewCityRequiredCommand
			WorldHubStartParameter.Type actualType = worldHubStartParameter.type;
			if (actualType == WorldHubStartParameter.Type.None)
			{
				bool isGuideToNewCityRequired = _commandFactory.Get<IsGuideToNewCityRequiredCommand>().Execute();
				if (isGuideToNewCityRequired)
				{
					actualType = WorldHubStartParameter.Type.GuideToNewCity;
				}
			}

			if (actualType == WorldHubStartParameter.Type.GuideToNewCity)
			{
				int citiesUnlocked = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
				const int tutorialCityCount = 20;
				// Example: with 25 unlocked cities, 25 >= 20, so HideBeforeReveal(25) runs; with
				// 19, nothing is hidden.
				if (citiesUnlocked >= tutorialCityCount)
				{
					_worldHubEngine.HideBeforeReveal(citiesUnlocked);
				}
			}
		}
	}
}
