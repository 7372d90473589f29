/*
 * Shared geyser state: the current active geyser and the geysers seen on screen.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GeyserModel : IInjectable
	{
		public GeyserData currentActiveGeyser;
		public readonly List<GeyserData> geysersOnScreen = new List<GeyserData>();
	}
}
