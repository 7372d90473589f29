/*
 * Contract for shards: launch one from a position with a direction and an angle, remove it, and
 * read its position, rotation and velocity.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public interface IShardsEngine : IBaseEngine
    {
        void RemoveShard(ShardData shard);
        void LaunchShardFrom(ShardData data, Vector2 position, Vector2 direction, float angle);
        Vector3 GetShardPosition(ShardData data);
        Quaternion GetShardRotation(ShardData data);
        Vector3 GetShardVelocity(ShardData data);
    }
}
