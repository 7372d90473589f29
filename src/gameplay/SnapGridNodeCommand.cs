/*
 * Places a shot node into the grid next to a target node, then connects it with radius coefficient
 * 1. It then applies a force to the node that was computed before the snap, and plays the snap
 * sound.
 */
using UnityEngine;
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class SnapGridNodeCommand : BaseNoAllocCommand
	{
		#region [STATE]
		//--------------------------------------------------------
		[Inject] protected GameplayNoAllocCommands	_gameplayNoAllocCommands;

		//--------------------------------------------------------
		[Inject] protected IGridNodeEngine			_gridNodeEngine;

		//
		#endregion [STATE] ..........................................................
		
		
		#region [INTERFACE]
		//--------------------------------------------------------
		public void Execute(GridNodeData shotNode, GridNodeData targetNode)
		{
			// Read before SnapGridNode runs, so it reflects the node as it arrived; moving this
			// after the snap would read the node after it has been placed.
			Vector2 	fakeForce	= _gridNodeEngine.GetFakeCollisionForcedPoweredVelocity( shotNode );
			
			_gridNodeEngine			.SnapGridNode( shotNode, targetNode );
			
			_gameplayNoAllocCommands.CreateConnectionsCommand	.Execute( new List<GridNodeData>(){shotNode}, 1f );
			
			// The force is applied only after the node's connections have been created.
			_gridNodeEngine			.ApplyForceToGridNode( shotNode, fakeForce );
			
			// Only the first value is randomized, between 0.7 and 1; the second is fixed at 1.
			PlaySoundCommand.Data sound = new PlaySoundCommand.Data().ConfigureAsSFX( Sounds.Gameplay.BUBBLE_SNAP, UnityEngine.Random.Range(0.7f, 1f ), 1f );
			_gameplayNoAllocCommands.PlaySoundCommand.Execute( sound );
		}
		
		#endregion [INTERFACE] ..........................................................
	}
}
