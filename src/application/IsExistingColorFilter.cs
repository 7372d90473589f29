/*
 * Filters bubble color info down to the entries whose GetTotalAmount is above zero.
 */
using fenlevio.gameplay;

namespace fenlevio.application {
	public class IsExistingColorFilter : BaseFilter<BubbleColorInfo> {	
		public IsExistingColorFilter() {
		}

		protected override bool Predicate(BubbleColorInfo value) {
			return value.GetTotalAmount() > 0;
		}
	}
}
