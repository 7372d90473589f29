/*
 * Serializable A/B test id and group name that tie a timed event to an experiment group.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class TimedEventABAssignmentConfig
	{
		public string abTestId;
		public string group;
	}
}
