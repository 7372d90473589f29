/*
 * Adds one penalty to the lowest pigeon house and, once the penalty reaches three, starts the
 * spawn command for that house's ammo.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class UpdatePigeonHousePenaltyCommand : BaseNoAllocCommand
	{
		[Inject]
		protected PigeonHouseModel _pigeonHouseModel;

		[Inject]
		protected CommandFactory _commandFactory;

		const int MAX_PENALTY = 3;

		public void Execute()
		{
			var lowestPigeonHouse = _pigeonHouseModel.LowestPigeonHouse;
			if (lowestPigeonHouse != null)
			{
				lowestPigeonHouse.penaltyCounter++;
				// The counter is not reset here; the pigeon house throw path sets it back to 0.
				// Any ammo other than Shell or Hinge starts nothing.
				if (lowestPigeonHouse.penaltyCounter >= MAX_PENALTY)
				{
					switch (lowestPigeonHouse.ammo)
					{
						case PigeonHouseAmmo.Shell:
							_commandFactory.Get<SpawnShellFromPigeonHouseCommand>().ExecuteAsync();
							break;
						case PigeonHouseAmmo.Hinge:
							_commandFactory.Get<SpawnHingeFromPigeonHouseCommand>().ExecuteAsync();
							break;
					}
				}
			}
		}
	}
}
