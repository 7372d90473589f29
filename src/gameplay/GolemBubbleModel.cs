/*
 * Holds the golem list that build adds to and destroy removes from.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class GolemBubbleModel : IInjectable
	{
		public List<GolemBubbleData> golems = new List<GolemBubbleData>();
	}
}
