/*
 * Groups one room's delimiter with the flammables it contains.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class FireObjectiveRoom
	{
		public FireObjectiveDelimiterData delimiter;
		public List<FireObjectiveFlammableData> flammables = new List<FireObjectiveFlammableData>();
	}
}
