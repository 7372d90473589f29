/*
 * Runs a pixie's activation as a coroutine. The pixie is detached from its host bubble, then waits
 * until after-shot locks clear. It picks a target bubble from attractor, detractor and on-screen
 * sets and flood-fills from it to get a group of grid nodes. The pixie then flies diagonally
 * across the group's bounds, the group is pruned to nodes still holding grid-state bubbles, glows
 * play, and the rest is exploded. Whenever there is nothing to hit, the pixie is destroyed,
 * removing it from the active list and the engine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ActivatePixieCommand : BaseAsyncCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected PixiesModel _pixiesModel;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected LogicModel _logicModel;

		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		[Inject]
		protected GridNodeHashSetPool _gridNodeHashSetPool;

		[Inject]
		protected IGridNodeEngine _gridNodeEngine;

		[Inject]
		protected CannonModel _cannonModel;

		/// <summary>
		/// Unity's Bounds.Expand adds this to the box size, so each side moves out by half of it.
		/// </summary>
		private const float BOUNDS_EXPANSION = 1f;
		/// <summary>
		/// World x compared with the group centre to choose which way the pixie crosses the bounds.
		/// </summary>
		private const float SCREEN_CENTER_X = -34.5f;

		public Coroutine ExecuteAsync(PixieData pixieData)
		{
			return StartCoroutine(Run(pixieData));
		}

		private IEnumerator Run(PixieData pixieData)
		{
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.Pixies.ACTIVATE, true);

			// detach from bubble now
			pixieData.hostBubbleData.pixie = null;
			pixieData.hostBubbleData = null;
			_gameplayEngines.pixiesEngine.DetachPixieFromBubble(pixieData);

			// Always yields one frame first, then keeps yielding while the after-shot lock count
			// is above zero, so the target is chosen only once it reaches zero.
			yield return null;
			while(_gameplayStateModel.afterBubbleShotLockCount > 0)
				yield return null;

			BubbleData targetBubble = FindBubbleForPixie();
			if (targetBubble == null)
			{
				DestroyPixie(pixieData);
				yield break;
			}

			HashSet<GridNodeData> gridPositionsToDestroy = GetGridNodesToDestroy(targetBubble);

			Bounds targetBounds = new Bounds();
			if (gridPositionsToDestroy.Count > 0)
			{
				// The first node sets the centre of the default zero-size box; without this the
				// default centre at the origin would also be encapsulated.
				bool initial = true;
				foreach(GridNodeData gridPos in gridPositionsToDestroy)
				{
					var gridPosPos = _gridNodeEngine.GetGridNodePosition(gridPos);
					if (initial)
					{
						targetBounds.center = gridPosPos;
						initial = false;
					}
					else
						targetBounds.Encapsulate(gridPosPos);
				}
			}
			else
			{
				DestroyPixie(pixieData);
				yield break;
			}
			targetBounds.Expand(BOUNDS_EXPANSION);

			// Example: bounds x from -32 to -28 give centre -30, which is greater than -34.5, so
			// the flight goes from (-32, min y) to (-28, max y); otherwise it runs from max x to
			// min x.
			bool leftToRight = targetBounds.center.x > SCREEN_CENTER_X;

			Vector2 startPos = new Vector2(leftToRight?targetBounds.min.x:targetBounds.max.x, targetBounds.min.y);
			Vector2 endPos = new Vector2(leftToRight?targetBounds.max.x:targetBounds.min.x, targetBounds.max.y);

			yield return _gameplayEngines.pixiesEngine.FlyThroughTarget(pixieData, startPos, endPos);

			// Bubbles can leave the grid during the flight, so nodes without a grid-state bubble
			// are dropped before glows spawn.
			gridPositionsToDestroy.RemoveWhere(g => g.BubbleData == null || g.BubbleData.state != BubbleState.Grid);

			if (gridPositionsToDestroy.Count <= 0)
			{
				DestroyPixie(pixieData);
				yield break;
			}

			_gameplayEngines.pixiesEngine.SpawnPixieGlowsForBubbleGroup(gridPositionsToDestroy);
			yield return new WaitForSeconds(0.6f);
			DestroyPixie(pixieData);

			// Pruned again after the 0.6 second wait; the survivors are copied into a new list for
			// the explosion data, which uses the flight start as its position.
			gridPositionsToDestroy.RemoveWhere(g => g.BubbleData == null || g.BubbleData.state != BubbleState.Grid);
			if (gridPositionsToDestroy.Count > 0)
			{
				_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
					new List<GridNodeData>(gridPositionsToDestroy),
					startPos,
					GridNodesExplosionReason.Pixie
				));
			}
		}

		/// <summary>
		/// Runs the candidates from GetTargetBubbles through four filters and returns the element
		/// given by Any from the result, or null when nothing passes.
		/// </summary>
		private BubbleData FindBubbleForPixie()
		{
			BubbleData bubble = null;
			List<BubbleData> targetBubbles;
			targetBubbles = GetTargetBubbles();

			FilterSet<BubbleData> bubbleFilters = new FilterSet<BubbleData>();
			bubbleFilters.Add(new NotClosedGolemFilter().AllowEmptyResult());
			bubbleFilters.Add(new GridBubbleFilter());
			bubbleFilters.Add(new AllowedByCannonRuleFilter(_cannonModel.CurrentCannonRule));
			bubbleFilters.Add(new NoShellFilter());

			targetBubbles = bubbleFilters.GetFilterResult(targetBubbles);

			if(targetBubbles.Count > 0)
				bubble = targetBubbles.Any();

			return bubble;
		}

		/// <summary>
		/// Attracted bubbles win outright. Otherwise on-screen bubbles not in the detracted list
		/// are used. Example: if all three on-screen bubbles are detracted, picked stays empty and
		/// the whole on-screen list is returned, so detractors are ignored.
		/// </summary>
		private List<BubbleData> GetTargetBubbles()
		{
			List<BubbleData> picked = GetAttractedBubbles();
			if (picked.Count == 0)
			{
				List<BubbleData> detracted = GetDetractedBubbles();
				for (
					int i = 0, n = _gameplayStateModel.completelyOnScreenBubbles.Count;
					i < n;
					++i
				)
				{
					BubbleData bData = _gameplayStateModel.completelyOnScreenBubbles[i];
					if (!detracted.Contains(bData))
						picked.Add(bData);
				}
			}
			return picked.Count > 0 ? picked : _gameplayStateModel.completelyOnScreenBubbles;
		}

		private List<BubbleData> GetDetractedBubbles()
		{
			List<GridNodeData> detractedNodes = new List<GridNodeData>();
			// Nodes from every detractor switch are gathered and only on-screen nodes with a
			// bubble are kept; a bubble listed by several switches appears more than once.
			foreach(var detractPixieSwitch in _logicModel.pixieDetractorSwitches)
				detractedNodes.AddRange(detractPixieSwitch.GetDetractingGridNodes());

			return detractedNodes
				.FindAll(n => n.BubbleData != null && n.isOnScreen)
				.ConvertAll(n => n.BubbleData);
		}

		private List<BubbleData> GetAttractedBubbles()
		{
			List<GridNodeData> attractedNodes = new List<GridNodeData>();
			foreach(var attractPixieSwitch in _logicModel.pixieAttractorSwitches)
				attractedNodes.AddRange(attractPixieSwitch.GetAttractingGridNodes());

			return attractedNodes
				.FindAll(n => n.BubbleData != null && n.isOnScreen)
				.ConvertAll(n => n.BubbleData);
		}

		private void DestroyPixie(PixieData pixieData)
		{
			_pixiesModel.activePixies.Remove(pixieData);
			_gameplayEngines.pixiesEngine.DestroyPixie(pixieData);
		}

		/// <summary>
		/// Takes a set from the pool and fills it from the bubble's node with ColorFloodFill. A
		/// null or destroyed bubble yields an empty set, which Run treats as nothing to hit.
		/// </summary>
		private HashSet<GridNodeData> GetGridNodesToDestroy(BubbleData bubbleData)
		{
			HashSet<GridNodeData> gridPositions = _gridNodeHashSetPool.Spawn();

			if (bubbleData != null && bubbleData.state != BubbleState.Destroyed)
			{
				ColorFloodFill filler = new ColorFloodFill();
				filler.FillFrom(bubbleData.GridNodeData, gridPositions);
			}
			return gridPositions;
		}
	}
} // namespace fenlevio.gameplay
