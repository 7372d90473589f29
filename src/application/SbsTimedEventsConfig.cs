/*
 * Serializable container of timed event definitions, held in two separate lists for events and
 * leagues, both initialized empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class SbsTimedEventsConfig : IConfig
	{
		public List<SbsTimedEventConfig> events = new List<SbsTimedEventConfig> ();
		public List<SbsTimedEventConfig> leagues = new List<SbsTimedEventConfig> ();
	}
}
