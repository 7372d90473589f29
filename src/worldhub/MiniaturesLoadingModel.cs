/*
 * Holds a one-shot flag and the queue of city ids to load.
 */
using System.Collections.Generic;

namespace fenlevio.worldhub
{
	public class MiniaturesLoadingModel : IInjectable
	{
		public bool shouldLoadGenSrcMiniatures;
		public readonly List<string> miniaturesToLoad = new List<string>();
	}
}
