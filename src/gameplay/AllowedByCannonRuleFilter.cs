/*
 * Filter predicate accepting a bubble only when the cannon rule given at construction contains its
 * color; the rule cannot change afterwards.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class AllowedByCannonRuleFilter : BaseFilter<BubbleData>
	{
		private readonly CannonRule _currentCannonRule;

		public AllowedByCannonRuleFilter(CannonRule currentCannonRule)
		{
			isPreventingEmptyResult = false;
			_currentCannonRule = currentCannonRule;
		}

		protected override bool Predicate(BubbleData value)
		{
			return _currentCannonRule.ContainsColor(value.color);
		}
	}
}
