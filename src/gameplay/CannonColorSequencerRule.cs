/*
 * Picks a bubble's next color by handing the set of colors from the configured sequence, plus an
 * avoid set this class never fills, to the rule the cannon model currently holds; the bubble
 * argument is not used.
 */
namespace fenlevio.gameplay
{
	public class CannonColorSequencerRule : ColorSequencerRule
	{
		private readonly CannonModel _cannonModel;
		private readonly BubbleColorHashSet _colorSet;
		private readonly BubbleColorHashSet _colorsToAvoid = new BubbleColorHashSet();
        			
        public CannonColorSequencerRule(BubbleColor[] configSequence, CannonModel cannonModel)
        {
			_cannonModel = cannonModel;
			_colorSet = new BubbleColorHashSet();

			// Colors that repeat in the sequence collapse into one set entry, so order and
			// repetition are lost.
			for (var i = 0; i < configSequence.Length; ++i)
			{
				_colorSet.Add(configSequence[i]);
			}
        }
			
        public override BubbleColor GetNextColor(BubbleData bubble)
        {
			return _cannonModel.CurrentCannonRule.GetNextColor(_colorSet, _colorsToAvoid);
        }
	}
}
