/*
 * Describes one explosion of grid nodes: the nodes, the reason and an optional initiator position.
 * When a position is given, each node's explosion waits in proportion to its distance from the
 * initiator, so the blast ripples outward.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public struct ExplodeGridNodesEffectData
	{
		public readonly List<GridNodeData> gridNodes;
		public readonly GridNodesExplosionReason explosionReason;
		
		public readonly bool hasInitiatorPosition;
		public readonly Vector2 initiatorPosition;
        
		public ExplodeGridNodesEffectData(List<GridNodeData> gridNodes, GridNodesExplosionReason explosionReason)
		{
			this.gridNodes = gridNodes;
			this.explosionReason = explosionReason;
            
			hasInitiatorPosition = false;
			initiatorPosition = new Vector2();
		}
        
		/// <summary>
		/// Runs the two-argument constructor first, then overwrites its no-initiator defaults.
		/// </summary>
		public ExplodeGridNodesEffectData(List<GridNodeData> gridNodes, Vector2 initiatorPosition, GridNodesExplosionReason explosionReason)
			: this(gridNodes, explosionReason)
		{
			hasInitiatorPosition = true;
			this.initiatorPosition = initiatorPosition;
		}
        
		public float GetExplosionDelayForPosition(Vector2 position)
		{
			// Without an initiator, every node explodes at once.
			if (!hasInitiatorPosition)
			{
				return 0;
			}
            
			float distance = (initiatorPosition - position).magnitude;
			// The delay grows by one unit per 25 units of distance. For example, a node 50 units
			// away gets a delay of 2.
			return distance / 25f;
		}

		public bool IsCausedByFire()
		{
			// Seven reasons count as fire-caused, including the bomb and firecracker power-ups.
			// Any other reason returns false.
			return explosionReason == GridNodesExplosionReason.FireballBoost
			       || explosionReason == GridNodesExplosionReason.TurbineFire
			       || explosionReason == GridNodesExplosionReason.FirecreackerPowerUp
			       || explosionReason == GridNodesExplosionReason.BombPowerUp
			       || explosionReason == GridNodesExplosionReason.BombRushBoost
			       || explosionReason == GridNodesExplosionReason.JumpingBombPowerUp
			       || explosionReason == GridNodesExplosionReason.MiniCannon;
		}
	}
}
