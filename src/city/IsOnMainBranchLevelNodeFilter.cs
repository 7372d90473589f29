/*
 * Keeps only level nodes whose path lies on the main branch. It holds no state.
 */
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class IsOnMainBranchLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		public IsOnMainBranchLevelNodeFilter()
		{
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			return value.path.IsOnTheMainBranch();
		}
	}
}
