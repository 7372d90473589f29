/*
 * Picks up to the requested number of daily challenge levels from the city config. It applies a
 * stack of filters and shuffles the matches. When too few pass, it drops filters from the last one
 * added and appends the new matches behind the earlier picks.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class SelectDailyChallengeLevelsCommand : BaseCommand
	{
		[Inject]
		protected CityModel _cityModel;

		
		private static System.Converter<LevelNodeConfig, NodePath> toNodePath = (LevelNodeConfig levelNodeConfig) => { return levelNodeConfig.path; };


		public SelectDailyChallengeLevelsCommand()
		{
		}


		public virtual List<NodePath> Execute(int requestedNumberOfNodes)
		{
			List<LevelNodeConfig> levelNodeConfigs = _cityModel.GetCityConfig().levelNodes;
			FilterSet<LevelNodeConfig> filterSet = new FilterSet<LevelNodeConfig>();
			filterSet.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
			filterSet.Add(new IsPlayedLevelNodeFilter(_cityModel).AllowEmptyResult());
			filterSet.Add(new NotMasteredLevelNodeFilter(_cityModel).AllowEmptyResult());
			// This filter is inverted, so a node passes only if it has no uncollected builder on
			// the current tier. Because it is added last, it is the first filter dropped.
			filterSet.Add(new HasUncollectedBuilderOnCurrentTierLevelNodeFilter(_cityModel).Invert().AllowEmptyResult());

			List<LevelNodeConfig> selectedNodeConfigs = filterSet.GetFilterResult(levelNodeConfigs);
			selectedNodeConfigs.Shuffle();

			// Stops once enough nodes are gathered or only the unlock filter is left. For example,
			// a request for 5 with 2 nodes passing drops the builder filter first, then the
			// not-mastered filter if needed.
			while (selectedNodeConfigs.Count < requestedNumberOfNodes && filterSet.Count > 1) {
				filterSet.RemoveAt(filterSet.Count - 1);

				List<LevelNodeConfig> additionalNodeConfigs = filterSet.GetFilterResult(levelNodeConfigs);
				additionalNodeConfigs.Shuffle();

				// Removes nodes that are already selected. This prevents duplicates and keeps the
				// picks from stricter filters at the front.
				additionalNodeConfigs.RemoveAll((LevelNodeConfig levelNodeConfig) => {
					return selectedNodeConfigs.Contains(levelNodeConfig);
				});

				selectedNodeConfigs.AddRange(additionalNodeConfigs);
			}

			// Can return fewer nodes than requested, or none, if even the unlock filter alone
			// matches too few.
			return selectedNodeConfigs.GetRange(0, Mathf.Min(selectedNodeConfigs.Count, requestedNumberOfNodes)).ConvertAll(toNodePath);
		}
	}
}
