/*
 * Holds a list of competitors and returns the name of the one that ListExtensions.Any picks from
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
	public class TimedEventCompetitionCompetitorsDescriptionConfig : ScriptableObject
	{
		public List<Competitor> competitors = new List<Competitor>();

		public string GetRandomName()
		{
			return ListExtensions.Any(competitors).name;
		}
	}
}
