using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Tutorial state of the running level.
	/// </summary>
	public class GameplayTutorialsModel : IInjectable
	{
		/// <summary>
		/// The boost a tutorial lets the player use for free, None when there is none.
		/// </summary>
		public BoostType unlimitedBoostType = BoostType.None;

		public bool isLightTutorialRunning;

		public bool activatedTutorialAimHere;

		/// <summary>
		/// Shots in a row that were fired without aiming (taps), reset by an aimed shot.
		/// </summary>
		public int consecutiveUnAimedShotAmount;

		/// <summary>
		/// Shots in a row without using a boost, reset when a boost is used.
		/// </summary>
		public int consecutiveShotsWithoutBoostUsage;
	}
}
