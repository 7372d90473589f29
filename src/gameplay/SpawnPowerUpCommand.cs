/*
 * Chooses a bubble for a new power-up and hands the spawn to SpawnPowerUpOnBubbleCommand.
 * Candidates come from the attractor switches' grid nodes, or from all completely on-screen
 * bubbles if those give none. They then pass through a chain of filters in order. Subclasses
 * supply the power-up and may add filters, change how a bubble is picked and set a spawn
 * direction. Execute reports whether anything was spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public abstract class SpawnPowerUpCommand : BaseCommand
	{
		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		[Inject]
		protected LogicModel _logicModel;

		[Inject]
		protected IBubblesEngine _bubblesEngine;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		/// <summary>
		/// Returns false and creates no power-up when the filters leave no candidates.
		/// </summary>
		public bool Execute(bool withCharacterAnimation = true)
		{
			var spawnCandidates = GetFilteredSpawnCandidates();

			if(spawnCandidates.Count > 0)
			{
				SpawnAtLocation(spawnCandidates, withCharacterAnimation);
				return true;
			}
			
			else
			{
				return false;
			}
		}

		protected abstract PowerUpData CreatePowerUpData();

		/// <summary>
		/// Subclasses call this and append their own filters, so these six always run first. Each
		/// filter is marked to allow or prevent an empty result, and BaseFilter decides what that
		/// mark does.
		/// </summary>
		protected virtual List<BaseFilter<BubbleData>> GetSpawningFilters()
		{
			var filters = new List<BaseFilter<BubbleData>>();

			filters.Add(new NoPowerUpFilter().AllowEmptyResult());
			filters.Add(new NotBlackFilter().AllowEmptyResult());
			filters.Add(new NotClosedGolemFilter().AllowEmptyResult());

			filters.Add(new NotSometimesFixedExceptPigeonHousesFilter().PreventEmptyResult());
			filters.Add(new NoShellFilter().PreventEmptyResult());
			filters.Add(new NoPixieFilter().PreventEmptyResult());

			return filters;
		}

		protected virtual PowerUpSpawningDirection GetDirectionForSpawn(BubbleData bubble)
		{
			return PowerUpSpawningDirection.None;
		}

		protected virtual BubbleData SelectBubbleFromFilteredResult(List<BubbleData> bubbles)
		{
			// Random.Range with ints excludes the maximum, giving an index from 0 to Count-1.
			// Execute calls this only with a non-empty list.
			return bubbles[Random.Range(0, bubbles.Count)];
		}

		private List<BubbleData> GetFilteredSpawnCandidates()
		{
			var spawnCandidates = GetSpawnCandidates();

			var spawningFilters = GetSpawningFilters();

			foreach(var spawningFilter in spawningFilters)
			{
				// Each filter gets the previous filter's output, so the order of the list changes
				// the result.
				spawnCandidates = spawningFilter.GetFilterResult(spawnCandidates);
			}

			return spawnCandidates;
		}

		private List<BubbleData> GetSpawnCandidates()
		{
			var spawnCandidates = new List<GridNodeData>();

			foreach(var attractorSwitch in _logicModel.powerUpAttractorSwitches)
			{
				spawnCandidates.AddRange(attractorSwitch.GetAttractingGridNodes());
			}

			// Keeps nodes whose bubble is completely on screen and has no power-up. A node
			// returned by several switches stays in the list more than once, which raises its
			// chance under the default uniform pick.
			var filteredSpawnCandidates = spawnCandidates.FindAll(gridNode => gridNode.BubbleData != null && gridNode.BubbleData.isCompletelyOnScreen && gridNode.BubbleData.powerUp == null).ConvertAll(gridNode => gridNode.BubbleData);

			if(filteredSpawnCandidates.Count <= 0)
			{
				// The fallback list is not checked for power-ups here; NoPowerUpFilter in the base
				// chain handles that.
				filteredSpawnCandidates = _gameplayStateModel.completelyOnScreenBubbles;
			}

			return filteredSpawnCandidates;
		}

		private void SpawnAtLocation(List<BubbleData> spawnCandidates, bool withCharacterAnimation)
		{
			var powerUp = CreatePowerUpData();
			var bubble = SelectBubbleFromFilteredResult(spawnCandidates);

			SpawnOnBubble(powerUp, bubble, withCharacterAnimation);
		}

		private void SpawnOnBubble(PowerUpData powerUp, BubbleData bubble, bool withCharacterAnimation)
		{
			_gameplayNoAllocCommands.SpawnPowerUpOnBubbleCommand.Execute(powerUp, bubble, withCharacterAnimation, GetDirectionForSpawn(bubble));
		}
	}
}
