/*
 * Keeps level nodes whose path equals the node path of any builder returned by the injected
 * builders-dependent config. The builder list is requested again on every predicate call.
 */
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class HasMissingBuilderLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly IBuildersDependentConfig _missingBuildersConfig;

		public HasMissingBuilderLevelNodeFilter(IBuildersDependentConfig missingBuildersConfig)
		{
			_missingBuildersConfig = missingBuildersConfig;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			return _missingBuildersConfig.GetBuilders().Exists(builder =>
			{
				return builder.tierPath.nodePath.Equals(value.path);
			});
		}
	}
}
