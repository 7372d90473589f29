/*
 * Filter predicate accepting only bubbles whose state is Grid, with isPreventingEmptyResult
 * cleared at construction.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class GridBubbleFilter : BaseFilter<BubbleData>
	{
		public GridBubbleFilter()
		{
			isPreventingEmptyResult = false;
		}

		protected override bool Predicate(BubbleData value)
		{
			return value.state == BubbleState.Grid;
		}
	}
}
