/*
 * Passes a main-branch level count to the city engine to set cloud visibility.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
	public class SetCityCloudsVisibleCommand : BaseCommand
	{
		[Inject] protected ICityEngine _cityEngine;

		public void Execute(int numberOfMainBranchLevels)
		{
			_cityEngine.SetCloudsVisible(numberOfMainBranchLevels);
		}
	}
}
