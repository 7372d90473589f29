/*
 * Shared injectable list of color sequencers.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class ColorSequencerModel : IInjectable
	{
		public List<ColorSequencer> colorSequencers = new List<ColorSequencer>();
	}
}
