/*
 * Reveals a neighbourhood at startup when the highest revealable monument in the current city lies
 * further along the main branch than the last revealed one. RevealHoodCommand is given the last
 * revealed monument's path, not the newer one.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityStartupCloudRevealCommand : AsyncCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected CityModel _cityModel;
		[Inject]
		protected ICityEngine _cityEngine;

		protected override IEnumerator Run()
		{
			NodePath lastRevealedMonument = _commandFactory.Get<GetLastRevealedMonumentCommand>().Execute();
			NodePath currentAvailableForRevealMonument = _commandFactory.Get<GetHighestRevealableMonumentInCurrentCityCommand>().Execute();

			//check if the latest monument is further down the main branch then the last reveal
			if (currentAvailableForRevealMonument.IsFurtherOnMainBranch(lastRevealedMonument))
			{
				yield return _commandFactory.Get<RevealHoodCommand>().ExecuteAsync(lastRevealedMonument);
			}
		}
	}
}
