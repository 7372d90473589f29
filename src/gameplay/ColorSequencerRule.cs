/*
 * Base for rules giving the next color for a given bubble.
 */
namespace fenlevio.gameplay
{
	public abstract class ColorSequencerRule
	{
		public abstract BubbleColor GetNextColor(BubbleData bubble);
	}
}
