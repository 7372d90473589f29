/*
 * Completes once no power-ups are active, checking once per frame, and completes at once if none
 * are active.
 */
using fenlevio.foundation;
using System.Collections;

namespace fenlevio.gameplay
{
	public class WaitForBoostsAndPowerupsCommand : AsyncCommand
	{
		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		protected override IEnumerator Run()
		{
			while (_gameplayStateModel.activePowerUps.Count > 0)
			{
				yield return null;
			}
		}
	}
}
