/*
 * Scene object for a shelled bubble, bound to its shell data.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ShelledBubbleBehaviour : DataBehaviour<ShelledBubbleData>
	{
	}
}
