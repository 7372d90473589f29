/*
 * Immutable record of one collision: what kind of collider was hit and the velocity of the
 * collision, both fixed at construction.
 */
using System;
using DG.Tweening;

using UnityEngine;
using Alsanor.Signals;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
	public struct BubbleCollisionVO
	{
		public readonly ColliderType otherColliderType;
		public readonly Vector2 collisionVelocity;

		public BubbleCollisionVO(ColliderType otherColliderType, Vector2 collisionVelocity)
		{
			this.otherColliderType = otherColliderType;
			this.collisionVelocity = collisionVelocity;
		}
	}
}
