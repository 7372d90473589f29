/*
 * Runs the end-of-level fireworks. It sets model flags that turn off chain-reaction effects and
 * companion charge-up, disables gameplay logic, and stacks a firework cannon rule over the current
 * one. It then fires every remaining shot at a random angle, reloading after each shot, and waits
 * for falling timeoutables and then shards to settle. The rule's colors come from the level's
 * color groups, weighted by a config entry when there are several.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class FireworksCommand : AsyncCommand
	{
		[Inject]
		protected CannonModel _cannonModel;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected ICannonEngine _cannonEngine;

		[Inject]
		protected CompanionModel _companionModel;

		[Inject]
		protected PauseModel _pauseModel;

		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected BubbleColorModel _bubbleColorModel;

		[Inject]
		protected FeatureFlags _featureFlags;

		protected override IEnumerator Run()
		{
			_pauseModel.isChainReactionEffectDisabledByFireworks = true;
			_companionModel.isChargeUpDisabledByFireworks = true;

			_gameplayNoAllocCommands.DisableLogicCommand.Execute();

			// Reads the current rule's config, then stacks the firework rule over it before any
			// shot is fired.
			PrepareCannonRuleForFirework();

			// Spreads the shots over roughly three seconds, at most 0.5 s apart: 10 shots give
			// 3/10 = 0.3, and 4 shots give 0.75, which is capped to 0.5.
			float delayBetweenShots = _cannonModel.shotsLeft <= 0 ? 0 : Math.Min(.5f, 3.0f / _cannonModel.shotsLeft); 

			while (!_cannonModel.IsOutOfShots)
			{
				yield return new WaitForSeconds(delayBetweenShots);
				// Unity's integer Range excludes the upper bound, so angles run from -45 to 44.
				int randomAngle = UnityEngine.Random.Range(-45, 45);
				_cannonEngine.ShootFireworkBubble(randomAngle);
				_gameplayNoAllocCommands.LoadCannonCommand.Execute();
			}

			yield return _commandFactory.Get<WaitForFallingTimeoutablesCommand>().ExecuteAsync();
			yield return _commandFactory.Get<WaitForFallingShardsCommand>().ExecuteAsync();
		}

		private void PrepareCannonRuleForFirework()
		{
			List<ColorGroup> groups = _bubbleColorModel.GetResourceColorGroupsForThisLevel();
			// No groups uses every mapped color, one group uses only its own color, and two or
			// more use the weighted list.
			List<BubbleColor> colors = ((groups.Count == 0) ?    //Default case
				new List<BubbleColor>(_bubbleColorModel.groupToColorMap.Values) :
				(groups.Count == 1) ? //Monochrome
					new List<BubbleColor> { _bubbleColorModel.groupToColorMap[groups[0]]} :
					CalculateFireworksColorsWithProbabilities());
			
			/* Push cannon rule to the rule stack. **/
			_cannonModel.StackCannonRule(new FireworkCannonRule(colors, _cannonModel.CurrentCannonRule.config, _bubbleColorModel.groupToColorMap));
		}

		private int ResourceTypeIndex(Resource.Type type)
		{
			return (int)type;
		}

		private List<BubbleColor> CalculateFireworksColorsWithProbabilities()
		{
			//Default return value in case of error occurrence.
			List<BubbleColor> defaultReturnArray = _bubbleColorModel.GetResourceColorGroupsForThisLevel()
				.ConvertAll((colorGroup) => _bubbleColorModel.groupToColorMap[colorGroup]);

			//Prepare the resource types and their corresponding representation in the signature of the firework probability config.
			List<Resource.Type> resourceTypes = Resource.GetAllTypes();

			// Holds one character per resource type, '1' if the level uses it, indexed by the
			// enum's integer value; with four types and only values 0 and 2 in use, the key is
			// "1010".
			char[] resourcesOnDisplay = new char[resourceTypes.Count];
			for (int i = 0; i < resourceTypes.Count; i++)
			{
				resourcesOnDisplay[i] = '0';
			}

			List<Resource.Type> resourcesForThisLevel = _bubbleColorModel.GetResourcesForThisLevel();
			foreach(Resource.Type type in resourceTypes)
			{
				if (resourcesForThisLevel.Contains(type))
				{
					resourcesOnDisplay[ResourceTypeIndex(type)] = '1';
				}
			}

			// Current resource key (Signature) format for the probability configuration key.
			string resourceKey = new string(resourcesOnDisplay);

			//Check whether the config has this resource combination implemented and setup.
			Dictionary<string, FireworkProbabilitySet> fireworkProbabilityConfig = _configService.GetConfig<ScoringConfig>().fireworkProbabilities;
			if (!fireworkProbabilityConfig.ContainsKey(resourceKey))
			{
				SBDebug.LogError("Could not resolve firework probability", "Signature key: " + resourceKey);
				// Without a matching entry, each of the level's group colors appears once, so all
				// get equal weight.
				return defaultReturnArray;
			}

			//Generate the probabilistic list.
			FireworkProbabilitySet probabilities = fireworkProbabilityConfig[resourceKey];
			List<BubbleColor> fireworksColors = new List<BubbleColor>();
			foreach (Resource.Type type in resourceTypes)
			{
				BubbleColor color = _bubbleColorModel.allResourcesToColorsMap[type];

				int probability = ResourceTypeIndex(type);
				// Each color is repeated as many times as its weight, so weights 3 and 1 give A,
				// A, A, B; a weight of zero adds nothing.
				for (int j = probabilities.relativeProbabilities[probability]; j > 0; j--)
				{
					fireworksColors.Add(color);
				}
			}

			return fireworksColors;
		}

	}
}
