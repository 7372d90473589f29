using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Counters of the running level, sent with the end-of-round tracking.
	/// </summary>
	public class GameStatisticsModel : IInjectable
	{
		public GameStatistics statistics = new GameStatistics();
	}
}
