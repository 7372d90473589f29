/*
 * Read-only statistics about the current round, plus lifetime totals of played, lost and won
 * rounds.
 */
using System;

namespace Alsanor.Tracking
{
	public interface IRoundData
	{
		DateTime lastRoundSessionStart { get; }

		double roundDuration { get; }

		string roundId { get; }

		int level { get; }

		string levelName { get; }

		int playedRoundsInTotal { get; }

		int lostRoundsInTotal { get; }

		int wonRoundsInTotal { get; }
	}
}
