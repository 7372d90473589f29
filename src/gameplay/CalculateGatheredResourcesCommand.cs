using UnityEngine;
using fenlevio.city.config;

namespace fenlevio.gameplay
{
	public class CalculateGatheredResourcesCommand : BaseNoAllocCommand
	{
		[Inject] protected GatheredResourcesModel _gatheredResourcesModel;
		[Inject] protected LevelModel _levelModel;

		/// <summary>
		/// Creates and returns resources that have actually been gathered.
		/// Does not alter any resources in any model or level.
		/// </summary>
		/// <param name="ignoreSuppressPayout">
		/// If set to <c>true</c> we give out resources even if the current level has the suppress payout flag set.
		/// </param>
		public ResourceCollection Execute(bool ignoreSuppressPayout = false)
		{
			var resourceCollection = new ResourceCollection();

			// When payout is suppressed and not overridden, an empty collection is returned.
			if (!_levelModel.gameplayParameters.suppressResourcePayout || ignoreSuppressPayout)
			{
				ResourceRewards resourceRewards = _levelModel.gameplayParameters.resourceRewards;
				foreach (ResourceColorGroupMapping mapping in resourceRewards.mappings)
				{
					int collectedBubbles = _gatheredResourcesModel.GetCollectedBubbles(mapping.colorGroup);
					// Rounded up per mapping, so 0.3 per bubble with 5 bubbles gives 2; zero
					// bubbles gives 0.
					int resourceCount = Mathf.CeilToInt(mapping.resourcesPerDroppedBubble * collectedBubbles);
					resourceCollection.AddResource(new Resource(mapping.resourceType, resourceCount));
				}
			}
			
			return resourceCollection;
		}
	}
}
