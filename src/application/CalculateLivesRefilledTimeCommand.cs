/*
 * Predicts when lives will be back at their maximum, and returns the given time unchanged when
 * they are already full. Starting from the model's next increment time, it applies
 * CalculateNextLivesIncrementTime once for each further missing life.
 */
using System;

namespace fenlevio.application
{
	public class CalculateLivesRefilledTimeCommand : foundation.BaseCommand
	{
		[Inject] protected ConfigService	_configService;
		[Inject] protected UserDataModel	_userDataModel;

		public CalculateLivesRefilledTimeCommand()
		{
		}

		public DateTime Execute( DateTime now )
		{
			IUserInventoryReadonly		inventory	= _userDataModel.GetInventory();
			ILivesModelReadonly 		livesModel	= inventory.GetLivesModel();

			LivesConfig					livesConfig	= _configService.GetConfig<LivesConfig>();

			if ( livesConfig.IsFull( livesModel ) )
			{
				return now;
			}

			int targetLives  = livesConfig.GetLivesMax( livesModel );
			int missingLives = targetLives - livesModel.GetLives();

			// -1 because we'll calculate the time of the increment that happens when we are missing 1 item
			DateTime nextIncrementTime = inventory.GetLivesModel().GetNextIncrementTime();

			missingLives = missingLives - 1;
			// Example: a maximum of 5 with 2 lives gives 3 missing, reduced to 2, so the next
			// increment time is advanced twice, once for the fourth life and once for the fifth.
			for ( ; missingLives > 0; missingLives-- )
			{
				nextIncrementTime = _commandFactory
					.Get<CalculateNextLivesIncrementTime>()
					.Execute( nextIncrementTime );
			}
				
			return nextIncrementTime;
		}
	}
}
