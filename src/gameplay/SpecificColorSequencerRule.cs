/*
 * Cycles bubbles through a configured color order via a table indexed by color.
 */
namespace fenlevio.gameplay
{
	public class SpecificColorSequencerRule : ColorSequencerRule
	{
		private readonly BubbleColor[] _colorTable;

		public SpecificColorSequencerRule(BubbleColor[] configSequence)
		{
			_colorTable = new BubbleColor[EnumUtils.GetValues<BubbleColor>().Count];
			for (int colorIndex = 0; colorIndex < configSequence.Length; colorIndex++)
			{
				BubbleColor color = configSequence[colorIndex];
				// Wraps around: sequence A, B, C maps A to B, B to C, C to A; unlisted colors map
				// to the enum's default value.
				BubbleColor nextColor = configSequence[(colorIndex + 1) % (configSequence.Length)];
				_colorTable[(int)color] = nextColor;
			}
		}

		public override BubbleColor GetNextColor(BubbleData bubble)
		{
			return _colorTable[(int)bubble.color];
		}
	}
}
