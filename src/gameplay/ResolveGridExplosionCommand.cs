/*
 * Decides whether a collision between two grid bubbles sets off a color match and explodes it. A
 * color flood fill from bubble1 gathers its group into a pooled set. For adjacent bubbles that
 * group is used directly. For non-adjacent ones, bubble2's group is merged in and, if the total is
 * still short, so are nearby same-colored groups around bubble1. Groups of three or more open the
 * shells bordering them and are exploded, and every pooled set spawned here is despawned before
 * returning.
 */
using UnityEngine;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class ResolveGridExplosionCommand : BaseNoAllocCommand
	{
		#region [CONFIG]
		/// <summary>
		/// E.g. a group of 2 nodes does not explode, but a group of 3 does.
		/// </summary>
		private const int MIN_BUBBLES_FOR_EXPLOSION		= 3;
		
		#endregion [CONFIG]
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		//--------------------------------------------------------
		[Inject] protected IBubblesEngine			_bubblesEngine;

		//--------------------------------------------------------
		[Inject] protected IGridNodeEngine			_gridNodeEngine;

		//--------------------------------------------------------
		[Inject] protected GridNodeHashSetPool		_gridNodeHashSetPool;
		//
		#endregion [STATE] ..........................................................


		#region [INTERFACE]
		//--------------------------------------------------------
		/// <returns><c>true</c>, if something did explode, <c>false</c> otherwise.</returns>
		/// <param name="bubble1">Bubble 1</param>
		/// <param name="bubble2">Bubble 2</param>
		/// <param name="isCausedByShot">If set to <c>true</c>, is caused by a collision of a shot bubble.</param>
		public bool Execute(BubbleData bubble1, BubbleData bubble2, bool isCausedByShot)
		{
			ColorFloodFill 		fill			= new ColorFloodFill();
			HashSet<GridNodeData> fillResult	= _gridNodeHashSetPool.Spawn();
			bool 				didExplode		= false;
			
			// Bubbles that are still shot or falling never explode here; they must be snapped or
			// attached to the grid first.
			if (bubble1.state == BubbleState.Grid && bubble2.state == BubbleState.Grid)
			{
				// At least one of the two nodes must be on screen.
				if (bubble1.GridNodeData.isOnScreen || bubble2.GridNodeData.isOnScreen)
				{
					bool areNeighbors = GridNodeData.AreNeighbors(bubble1.GridNodeData, bubble2.GridNodeData);

					// For the neighbor case only this group from bubble1 is used; bubble2's color
					// is not compared there.
					fill.FillFrom( bubble1.GridNodeData, fillResult );

					
					if( areNeighbors)
					{
						didExplode		= ExplodeNeighborsAfterShotOrFallCollision( bubble1, bubble2, fillResult, isCausedByShot );
					}
					else
					{
						didExplode 		= ExplodeGridToGridCollision( bubble1, bubble2, fillResult );
					}
				}
			}
			
			// Despawned only after both branches have copied what they need into new lists, so the
			// pooled set can be reused.
			_gridNodeHashSetPool.Despawn( fillResult );
			
			return didExplode;
		}
		
		private bool ExplodeNeighborsAfterShotOrFallCollision(BubbleData bubble1, BubbleData bubble2, HashSet<GridNodeData> bubble1FillResult, bool isCausedByShot)
		{
			bool 			didExplode				= false;

			// count worked for bubble1, it needs to be check for bubble2 because it will be true for any bubble joining a bigger bunch
			if (bubble1FillResult.Count >= MIN_BUBBLES_FOR_EXPLOSION)
			{
				RemoveSurroundingShelledBubbles( bubble1FillResult );

				GridNodesExplosionReason reason		= (isCausedByShot) ? GridNodesExplosionReason.ShotToGrid : GridNodesExplosionReason.GridOrFallingToGrid;
				
				// Jumping bombs on or beside the pair are activated before the group explodes.
				_gameplayNoAllocCommands.ResolveJumpingBombOnBubbleCollisionCommand .Execute( bubble1, bubble2 );

				// The pooled set is copied into a new list because Execute despawns it after this
				// returns.
				_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute( new ExplodeGridNodesEffectData(new List<GridNodeData>( bubble1FillResult ), _bubblesEngine.GetBubblePosition(bubble1), reason) );
				
				didExplode							= true;
			}

			return didExplode;
		}

		private bool ExplodeGridToGridCollision(BubbleData bubble1,	BubbleData bubble2, HashSet<GridNodeData> bubble1FillResult)
		{
			ColorFloodFill		fill			= new ColorFloodFill();
			HashSet<GridNodeData> bubble2FillResultSpawned	= _gridNodeHashSetPool.Spawn();
			bool				didExplode		= false;

			// Colors must match and bubble2 must not already be in bubble1's group; e.g. two
			// bubbles inside one connected group of 5 do not trigger this path.
			if (bubble1.color == bubble2.color && !bubble1FillResult.Contains( bubble2.GridNodeData ))
			{
				fill.FillFrom( bubble2.GridNodeData, bubble2FillResultSpawned );
				bubble1FillResult.UnionWith( bubble2FillResultSpawned );

				// E.g. a group of 1 merged with a group of 1 makes 2, so same-colored groups
				// around bubble1 are pulled in to try to reach 3.
				if (bubble1FillResult.Count < MIN_BUBBLES_FOR_EXPLOSION)
				{
					List<GridNodeData> surrounding	= FindSurroundingNodesNotInFillResult( bubble1, bubble1FillResult );

					HashSet<GridNodeData> fillResultSpawned		= _gridNodeHashSetPool.Spawn();
					
					foreach (GridNodeData node in surrounding)
					{
						fill.FillFrom( node, fillResultSpawned );
						bubble1FillResult.UnionWith( fillResultSpawned );

						// The scratch set is cleared after each merge so that each surrounding
						// fill starts empty.
						fillResultSpawned.Clear();
					}
					
					_gridNodeHashSetPool.Despawn( fillResultSpawned );
				}
				
				List<GridNodeData>	exploded		= new List<GridNodeData>( bubble1FillResult );

				if (exploded.Count >= MIN_BUBBLES_FOR_EXPLOSION)
				{
					RemoveSurroundingShelledBubbles( bubble1FillResult );

					_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute( new ExplodeGridNodesEffectData(exploded, _bubblesEngine.GetBubblePosition(bubble1), GridNodesExplosionReason.GridOrFallingToGrid) );
					
					didExplode		= true;
				}
			}
			
			_gridNodeHashSetPool.Despawn( bubble2FillResultSpawned );
			
			return didExplode;
		}

		/// <summary>
		/// Filters the list returned by GetSurroundingNodes down to nodes holding a bubble of
		/// bubble1's color outside the group, walking backward so that RemoveAt does not skip
		/// entries.
		/// </summary>
		private List<GridNodeData> FindSurroundingNodesNotInFillResult(BubbleData bubble1, HashSet<GridNodeData> bubbleFillResult)
		{
			List<GridNodeData> surroundingGridNodes	= _gridNodeEngine.GetSurroundingNodes( bubble1.GridNodeData, true );

			int count = surroundingGridNodes.Count;

			while (count > 0){
				count--;
				GridNodeData node 	= surroundingGridNodes[count];
				BubbleData 	neighbor	= node.BubbleData;

				if (neighbor == null || neighbor.color != bubble1.color || bubbleFillResult.Contains( node) )
				{
					surroundingGridNodes.RemoveAt( count );
				}
			}

			return surroundingGridNodes;
		}

		/// <summary>
		/// Collects each distinct shell on nodes next to the group but outside it, and opens them
		/// all in one batch; an empty batch still reaches RemoveShelledBubbleCommand.
		/// </summary>
		private void RemoveSurroundingShelledBubbles(HashSet<GridNodeData> fillResult)
		{
			List<ShelledBubbleData> shelledBubbleList	= new List<ShelledBubbleData>();

			foreach(GridNodeData gridNode in fillResult)
			{
				List<GridNodeData> adjacentNodes		= gridNode.adjacentNodes;

				for (int i = 0; i < adjacentNodes.Count; i++)
				{
					GridNodeData adjacentNode			= adjacentNodes[i];

					if (!fillResult.Contains( adjacentNode ) && adjacentNode.shellData != null && !shelledBubbleList.Contains( adjacentNode.shellData))
					{
						shelledBubbleList.Add( adjacentNode.shellData );
					}
				}
			}

			_gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute( shelledBubbleList );
		}
		
		#endregion [INTERFACE] ..........................................................
	}
}
