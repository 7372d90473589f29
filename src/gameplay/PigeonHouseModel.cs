/*
 * Stores pigeon house data in a list; LowestPigeonHouse returns its first entry, or null when
 * empty.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class PigeonHouseModel : IInjectable
	{
		public List<PigeonHouseData> pigeonHouses = new List<PigeonHouseData>();

		public PigeonHouseData LowestPigeonHouse
		{
			get
			{
				return pigeonHouses.Count > 0 ? pigeonHouses[0] : null;
			}
		}
	}
}
