/*
 * Spawns a bomb power-up. It narrows the shared base candidates with five more placement filters,
 * then picks a bubble at random, weighted by its neighbour count squared.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class SpawnBombCommand : SpawnPowerUpCommand
	{
		protected override PowerUpData CreatePowerUpData()
		{
			return new BombPowerUpData(false).PowerUpData;
		}

		protected override List<fenlevio.application.BaseFilter<BubbleData>> GetSpawningFilters()
		{
			var filters = base.GetSpawningFilters();
			
			// These run after the base filters, on what they leave.
			filters.Add(new AdjacentToSameColorFilter());
			filters.Add(new NotAdjacentToPowerUpFilter());
			filters.Add(new AdjacentToSometimesFixedOfOtherColorFilter());
			filters.Add(new NotAdjacentToSometimesFixedOfSameColorFilter());
			filters.Add(new CloseToPowerUpOnOtherColorFilter(2));

			return filters;
		}

		protected override BubbleData SelectBubbleFromFilteredResult(List<BubbleData> bubbles)
		{
			// A bubble with 6 adjacent nodes weighs 36 and one with 3 weighs 9, so the first is
			// four times as likely to be picked.
			return bubbles.WeightedRandomElement(bubble => Mathf.Pow(bubble.GridNodeData.adjacentNodes.Count, 2));
		}
	}
}
