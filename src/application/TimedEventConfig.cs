/*
 * Serializable description of a timed event: shared fields such as the enabled flag, type, content
 * id and duration limits, plus one sub-config per event kind, an A/B assignment and an unlock
 * node. SbsTimedEventConfig wraps it with an id and four show, start, end and hide times.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class TimedEventConfig
	{
		public class Constants
		{
			public const int FORMAT_VERSION = 1;
		}

		public int formatVersion;
		public bool isEnabled;
		public string type;
		public string contentId;
		public int minimumDurationHours;
		public int maximumTeasingHours;

		public TreasureHuntTimedEventConfig treasureHuntConfig;
		public OfferTimedEventConfig offerConfig;
		public SurvivalTimedEventConfig survivalConfig;
		public CompetitionTimedEventConfig competitionConfig;
		
		/// <summary>
		/// Initialized so a fresh instance always has an assignment object, while the kind-specific
		/// sub-configs above start null.
		/// </summary>
		public TimedEventABAssignmentConfig abAssignmentConfig = new TimedEventABAssignmentConfig();
		public string unlockAfterLevelNode = String.Empty;
	}

	[Serializable]
	public class SbsTimedEventConfig
	{
		public string id;

		public long show;
		public long start;
		public long end;
		public long hide;

		/// <summary>
		/// Starts as a fresh default TimedEventConfig, so a wrapper read without one still has a
		/// non-null config.
		/// </summary>
		public TimedEventConfig config = new TimedEventConfig();
	}
}
