/*
 * Claims hats by removing each given id, in the order given, from the unclaimed hat ids in
 * customization progress.
 */
namespace fenlevio.application
{
	using System.Collections.Generic;

	public class ClaimHatTransaction : BaseProgressTransaction
	{
		private readonly List<string> _hatsToClaim;

		public ClaimHatTransaction( List<string> hatsToClaim )
		{
			_hatsToClaim = hatsToClaim;
		}

		public override void Execute( UserProgress progress )
		{
			foreach ( string hat in _hatsToClaim )
			{
				progress.customizationProgress.unclaimedHatIds.Remove( hat );
			}
		}
	}
}
