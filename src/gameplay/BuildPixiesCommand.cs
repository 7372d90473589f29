/*
 * Places pixies on bubbles. Each PixieConfig entry either forces a pixie onto its bubble or keeps
 * the bubble out of random placement. Bubbles with no entry become candidates for random
 * placement. The target count is the number of eligible bubbles times the build percentage,
 * rounded up. Preset pixies count toward that target, and random pixies fill the rest, spread
 * across the candidate list. The model receives the total count.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildPixiesCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;
		
		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected PixiesModel _pixiesModel;

		[Inject]
		protected ConfigService _configService;
		
		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(IEnumerable<BubbleConfig> bubbleConfigs, IEnumerable<PixieConfig> pixiesConfig, float pixiesMultiplier, float pixieBuildPercentOverride, LevelElementsReferenceMapping referenceMap)
		{
			var bubblesWithPixies = new Dictionary<int, bool>();
			foreach (var pixieConfig in pixiesConfig)
			{
				// Dictionary.Add throws if two pixie configs share a referenceId.
				bubblesWithPixies.Add(pixieConfig.referenceId,pixieConfig.hasAPixie);
			}
			
			var usableBubblesIDs = new List<int>();
			var preSetPixies = 0;
			var createdRandomPixies = 0;
			var grindeNodes = 0;

			foreach (BubbleConfig bubbleConfig in bubbleConfigs)
			{
				BubbleData bubbleData = referenceMap.createdBubbles[bubbleConfig.id];
				// Skipped bubbles do not count toward grindeNodes, so they shrink the target
				// count.
				if (bubbleData.IsSometimesFixed || bubbleConfig.isBlack) // Skip sometimes fixed & black bubbles
				{
					continue;
				}
				// There are three outcomes: no entry makes the bubble a random candidate, an entry
				// of true places a pixie now, and an entry of false does neither. All three count
				// as eligible.
				if (!bubblesWithPixies.ContainsKey(bubbleConfig.id))
				{
					usableBubblesIDs.Add(bubbleConfig.id);
				} 
				else if (bubblesWithPixies[bubbleConfig.id])
				{
					CreatePixieForBubble(bubbleData);
					++preSetPixies;
				}
				++grindeNodes;
			}

			// With no candidates, the model's pixieBuildPercent is not updated, and the total
			// equals the preset count.
			if (usableBubblesIDs.Count > 0)
			{
				float defaultPixieBuildPercent = _configService.GetConfig<BalancingGeneralConfig>().pixies.buildPercentage;
				// The override applies only when it is positive; a value of 0 or below falls back
				// to the balancing config.
				float newPixieBuildPercent = pixieBuildPercentOverride > 0 ? pixieBuildPercentOverride : defaultPixieBuildPercent;

				float pixieBuildPercent = newPixieBuildPercent * pixiesMultiplier;
				_pixiesModel.pixieBuildPercent = pixieBuildPercent;

				// For example, 10 eligible bubbles at 0.25 give CeilToInt(2.5) = 3. With 1 preset
				// pixie, 2 random pixies are needed; if the preset count already reaches the
				// target, none are added.
				int pixiesToBeCreated = UnityEngine.Mathf.CeilToInt(grindeNodes * pixieBuildPercent);

				int neededRandomPixies = pixiesToBeCreated - preSetPixies;

				if (neededRandomPixies > 0)
				{
					createdRandomPixies = CreateRandomPixies(usableBubblesIDs, referenceMap, neededRandomPixies);
				}
			}

			_pixiesModel.amountOfStartPixies = preSetPixies + createdRandomPixies;
		}

		/// <summary>
		/// The slice width is the candidate count divided by the number needed, rounded down and at
		/// least 1. Unity's integer Random.Range excludes its upper bound. With 10 candidates and 3
		/// needed, the slices are [0,3), [3,6) and [6,9), so candidate 9 is never picked. With 2
		/// candidates and 5 needed, the width is 1, the picks are 0 and 1, and index 2 stops the
		/// loop, returning 2.
		/// </summary>
		private int CreateRandomPixies(List<int> usableBubblesIDs, LevelElementsReferenceMapping referenceMap, int neededRandomPixies)
		{
			//Ensuring that the randomly created pixies are distributed evenly spaced, 
			//ex. neededRandomPixies --> 3, usableBubblesIDs.Count = 9 ==> 3 Pixies anywhere from between [0,3], [3,6], [6,9]
			int range = UnityEngine.Mathf.Max(1, usableBubblesIDs.Count / neededRandomPixies);
			var createdRandomPixies = 0;
			for (int i = 0; i < neededRandomPixies; i++)
			{
				int index = UnityEngine.Random.Range(i * range, (i + 1) * range);
				if (index < usableBubblesIDs.Count)
				{
					BubbleData bubbleData = referenceMap.createdBubbles[usableBubblesIDs[index]];
					CreatePixieForBubble(bubbleData);
					createdRandomPixies++;
				}
				else
				{
					break;
				}
			}
			return createdRandomPixies;
		}

		/// <summary>
		/// The pixie is created by the engine, and then the pixie and its host bubble are linked to
		/// each other.
		/// </summary>
		private void CreatePixieForBubble(BubbleData bubbleData)
		{
			PixieData pixieData = new PixieData();

			_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(pixieData);
			_gameplayEngines.pixiesEngine.CreatePixie(pixieData, bubbleData);
			bubbleData.pixie = pixieData;
			pixieData.hostBubbleData = bubbleData;
		}
	}
}
