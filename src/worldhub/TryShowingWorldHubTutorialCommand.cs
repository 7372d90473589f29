using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	/// <summary>
	/// After the first city's last monument: scrolls to the newly unlocked city, reveals it and
	/// highlights it for the player to tap, once.
	/// </summary>
	public class TryShowingWorldHubTutorialCommand : AsyncCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		protected override IEnumerator Run()
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			if (progress.IsTutorialCompleted(Tutorials.CHOOSE_NEXT_CITY))
			{
				yield break;
			}

			_commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.CHOOSE_NEXT_CITY);

			int nextCity = progress.GetWorldProgress().GetCitiesUnlocked();
			yield return _commandFactory.Get<GuideToCityCommand>().ExecuteAsync(nextCity, true, true);
		}
	}
}
