/*
 * Copies the six reward-slot positions out of a double-reward item container into one value.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public struct GameplayResultRewardPositions
	{
		public Vector3 coinPosition;
		public Vector3 piggyPosition;
		public Vector3 competitionPosition;
		public Vector3 commonPosition;
		public Vector3 rarePosition;
		public Vector3 epicPosition;

		/// <summary>
		/// Each getter is called once; because the fields are Vector3 values, later changes to the
		/// container's items don't alter the returned positions.
		/// </summary>
		public static GameplayResultRewardPositions FromContainer(IDoubleRewardItemContainer doubleRewardItemContainer) {
			return new GameplayResultRewardPositions {
				coinPosition = doubleRewardItemContainer.GetCoinPosition(),
				piggyPosition = doubleRewardItemContainer.GetPiggyPosition(),
				competitionPosition = doubleRewardItemContainer.GetCompetitionPosition(),
				commonPosition = doubleRewardItemContainer.GetCommonPosition(),
				rarePosition = doubleRewardItemContainer.GetRarePosition(),
				epicPosition = doubleRewardItemContainer.GetEpicPosition()
			};
		}
	}
}
