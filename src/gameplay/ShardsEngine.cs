/*
 * Spawns shards from a pool, launches them as physics bodies and returns them to the pool. The
 * getters read position, rotation and velocity from the behaviour attached to a shard's data.
 */
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Engine to handle instantiation of bubble shards.
	/// </summary>
	[UsedImplicitly]
	public class ShardsEngine : BaseEngine, IShardsEngine
	{
		public ShardsPool shardsPool;
		
		public Vector3 GetShardPosition(ShardData data)
		{
			var shardBehaviour = GetBehaviourFromData<ShardBehaviour>(data);
			return shardBehaviour.transform.position;
		}
		
		public Quaternion GetShardRotation(ShardData data)
		{
			var shardBehaviour = GetBehaviourFromData<ShardBehaviour>(data);
			return shardBehaviour.transform.rotation;
		}
		
		public Vector3 GetShardVelocity(ShardData data)
		{
			var shardBehaviour = GetBehaviourFromData<ShardBehaviour>(data);
			return shardBehaviour.rigidbodyHere.velocity;
		}


		/// <summary>
		/// Binds the pooled behaviour to the data before styling and launching it. The direction is
		/// scaled by 10 into an impulse, gravity scale is set to 3, and the shard is turned 45
		/// degrees past the launch angle.
		/// </summary>
		public void LaunchShardFrom(ShardData data, Vector2 position, Vector2 direction, float angle)
		{
			var shard = shardsPool.Spawn(transform);
			AttachBehaviourToData(data, shard);
			shard.SetColor(data.color);
			shard.rigidbodyHere.gravityScale = 3;
			shard.transform.SetParent(transform);
			shard.transform.position         = position;
			shard.transform.rotation         = Quaternion.Euler(0, 0, angle + 45);

			shard.rigidbodyHere.AddForce(direction * 10f, ForceMode2D.Impulse);
			// Random spin impulse between -0.5 and 0.5.
			shard.rigidbodyHere.AddTorque(Random.value - 0.5f, ForceMode2D.Impulse);
		}

		/// <summary>
		/// Counterpart of LaunchShardFrom; the data must still have a behaviour attached.
		/// </summary>
		public void RemoveShard(ShardData shard)
		{
			var shardBehaviour = DetachDataBehaviour<ShardData, ShardBehaviour>(shard);
			shardsPool.Despawn(shardBehaviour);
		}
	}
}
