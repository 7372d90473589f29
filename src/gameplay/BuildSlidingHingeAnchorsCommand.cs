/*
 * Turns sliding-hinge anchor configs into runtime anchors, groups linked anchors into structures,
 * and attaches sliding hinges to anchors at matching positions. Execute runs four steps in a fixed
 * order. PrepareAnchors wraps each config in creation data, and AssignAnchorNeighbors links
 * anchors both ways by reference id. BuildAnchorStructures splits those links into connected
 * groups and hands each group to the sliding hinge engine. ConnectSlidingHingeToAnchors then
 * matches bubble and bouncer hinges to anchors by position, reading hinges that must already exist
 * in the reference map.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildSlidingHingeAnchorsCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		/// <summary>
		/// Neighbours must be assigned before structures are built, because grouping only follows
		/// neighbour links.
		/// </summary>
		public void Execute(IEnumerable<SlidingHingeAnchorConfig> slidingHingeAnchorConfigs, IEnumerable<BubbleConfig> bubbleConfigs, IEnumerable<SlidingBouncerConfig> slidingBouncerConfigs, LevelElementsReferenceMapping referenceMap)
		{
			List<SlidingHingeAnchorCreationData> createdSlidingHingeAnchors = PrepareAnchors(slidingHingeAnchorConfigs);
		
			AssignAnchorNeighbors(createdSlidingHingeAnchors);
			
			BuildAnchorStructures(createdSlidingHingeAnchors);

			ConnectSlidingHingeToAnchors(bubbleConfigs, slidingBouncerConfigs, referenceMap, createdSlidingHingeAnchors);
		}

		#region Preperation;
		
		private List<SlidingHingeAnchorCreationData> PrepareAnchors(IEnumerable<SlidingHingeAnchorConfig> slidingHingeAnchorConfigs)
		{
			List<SlidingHingeAnchorCreationData> createdSlidingHingeAnchors = new List<SlidingHingeAnchorCreationData>();
			foreach (SlidingHingeAnchorConfig slidingHingeAnchorConfig in slidingHingeAnchorConfigs)
			{
				var position = slidingHingeAnchorConfig.transform.pos.ToVector3();

				var data = new SlidingHingeAnchorData();
				var creationData =  new SlidingHingeAnchorCreationData(data, slidingHingeAnchorConfig.id, position, slidingHingeAnchorConfig.referenceId);
				createdSlidingHingeAnchors.Add(creationData);
			}

			return createdSlidingHingeAnchors;
		}
		
		private void AssignAnchorNeighbors(List<SlidingHingeAnchorCreationData> createdSlidingHingeAnchors)
		{
			for (int i = 0; i < createdSlidingHingeAnchors.Count; i++)
			{
				var anchor = createdSlidingHingeAnchors[i];
				
				var connectedSlidingHingeId = anchor.referenceId;
				// A referenceId of -1 means no link; any other value is another anchor's id. Each
				// link is stored on both ends, and since anchorNeighbours is a set, anchors naming
				// each other (1 to 2 and 2 to 1) still end up with one entry each.
				if (connectedSlidingHingeId != -1)
				{
					var connectedSlidingHingeAnchor = createdSlidingHingeAnchors.Find(s => s.id == connectedSlidingHingeId);
					anchor.anchorNeighbours.Add(connectedSlidingHingeAnchor);
					connectedSlidingHingeAnchor.anchorNeighbours.Add(anchor);
				}
			}
		}
		
		#endregion
		

		#region Building Anchor Structures

		/// <summary>
		/// Finds connected groups by taking the first remaining anchor, collecting everything
		/// reachable from it, dropping those and repeating. Links A–B and B–C plus an unlinked D
		/// yield [A, B, C] then [D]. Every group holds at least its starting anchor, so the loop
		/// ends.
		/// </summary>
		private void BuildAnchorStructures(IEnumerable<SlidingHingeAnchorCreationData> createdSlidingHingeAnchors)
		{
			var anchorStructures = new List<List<SlidingHingeAnchorCreationData>>();
			var remainingSlidingHingeAnchorCreationData = new List<SlidingHingeAnchorCreationData>(createdSlidingHingeAnchors);
			while (remainingSlidingHingeAnchorCreationData.Count > 0)
			{
				var structure = GetStructureOfAnchor(remainingSlidingHingeAnchorCreationData[0]);
				anchorStructures.Add(structure);
				remainingSlidingHingeAnchorCreationData.RemoveAll(a => structure.Contains(a));
			}

			for (int i = 0; i < anchorStructures.Count; i++)
			{
				_gameplayEngines.slidingHingeEngine.BuildAnchorStructure(anchorStructures[i]);
			}
		}

		private List<SlidingHingeAnchorCreationData> GetStructureOfAnchor(SlidingHingeAnchorCreationData startingHingeAnchor)
		{
			var structure = new List<SlidingHingeAnchorCreationData> { startingHingeAnchor };
			AppendNeighbourToStructure(startingHingeAnchor, ref structure);
			
			return structure;
		}

		/// <summary>
		/// Depth-first walk that adds each unseen neighbour and recurses into it; the Contains
		/// check stops it on links leading back, which every two-way link does.
		/// </summary>
		private static void AppendNeighbourToStructure(SlidingHingeAnchorCreationData anchor, ref List<SlidingHingeAnchorCreationData> anchorStructure)
		{
			foreach (SlidingHingeAnchorCreationData creationData in anchor.anchorNeighbours)
			{
				if (anchorStructure.Contains(creationData))
					continue;
						
				anchorStructure.Add(creationData);
				AppendNeighbourToStructure(creationData, ref anchorStructure);
			}
		}
		
		#endregion
		
		/// <summary>
		/// A hinge connects to every anchor within 0.01 units (squared distance below 0.0001), so
		/// coincident anchors each get it and a hinge at no anchor gets none. Bubbles are placed by
		/// hex cell, so matching relies on anchor positions sharing HexGrid.ToLocalPosition's
		/// space.
		/// </summary>
		private void ConnectSlidingHingeToAnchors (IEnumerable<BubbleConfig> bubbleConfigs, IEnumerable<SlidingBouncerConfig> slidingBouncerConfigs, LevelElementsReferenceMapping referenceMap, IList<SlidingHingeAnchorCreationData> createdAnchors)
		{
			foreach (BubbleConfig bubbleConfig in bubbleConfigs)
			{
				if (bubbleConfig.hinge.type != HingeType.Sliding)
					continue;

				IntVector2 bubbleGridPosition = new IntVector2(bubbleConfig.gridX, bubbleConfig.gridY);
				Vector3 bubbleLocalPosition = HexGrid.ToLocalPosition(bubbleGridPosition);
				for (int i = 0; i < createdAnchors.Count; i++)
				{
					var anchor = createdAnchors[i];
					var anchorPosition = anchor.position;

					Vector3 difference = anchorPosition - bubbleLocalPosition;
					if (difference.sqrMagnitude < 0.0001f)
					{
						HingeData hingeData = referenceMap.createdBubbles[bubbleConfig.id].hinge;
						_gameplayEngines.slidingHingeEngine.ConnectSlidingHingeToAnchor(hingeData, anchor.slidingHingeAnchorData);
					}
				}
			}

			// Bouncers are matched by config position with no hinge type filter, and a matched one
			// must be in createdSlidingBouncers under its config id.
			foreach (SlidingBouncerConfig slidingBouncerConfig in slidingBouncerConfigs)
			{
				Vector3 bouncerPosition = slidingBouncerConfig.transform.pos.ToVector3();
				for (int i = 0; i < createdAnchors.Count; i++)
				{
					var anchor = createdAnchors[i];
					var anchorPosition = anchor.position;

					if ((anchorPosition - bouncerPosition).sqrMagnitude < 0.0001f)
					{
						HingeData hingeData = referenceMap.createdSlidingBouncers[slidingBouncerConfig.id].hinge;
						_gameplayEngines.slidingHingeEngine.ConnectSlidingHingeToAnchor(hingeData, anchor.slidingHingeAnchorData);
					}
				}
			}
		}
	}
}
