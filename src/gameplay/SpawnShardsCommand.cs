/*
 * Spawns a random number of shards in the bubble's colour, spread evenly around a point with some
 * angle jitter. Each shard is counted in the shards model.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class SpawnShardsCommand : BaseNoAllocCommand
	{
		[Inject]
		protected ShardsModel     _shardsModel;
		[Inject]
		protected IShardsEngine   _shardsEngine;
		[Inject]
		protected ScoreModel      _scoreModel;

		public void Execute(Vector2 position, BubbleColor bubbleColor)
		{
			ChainRewards chainRewards = _scoreModel.CurrentChainRewards;

			// Integer Random.Range excludes its maximum, hence the +1. For example, min 2 and max
			// 4 give 2, 3 or 4 shards.
			int numberShardsToSpawn = Random.Range(chainRewards.shardsMin, chainRewards.shardsMax + 1);

			for (int i = 0; i < numberShardsToSpawn; i++)
			{
				var newShardData = new ShardData();
				newShardData.color = bubbleColor;

				// Even spacing plus an integer jitter from -20 to 19 degrees. With 4 shards, the
				// second one sits near 90 degrees.
				float   angle        = (float) i / numberShardsToSpawn * 360 + Random.Range(-20, 20);
				Vector2 shardSpawnOffset   = Vector2FromAngle(angle).normalized;
				// Each shard starts 0.3 units out from the point, along its own launch direction.
				_shardsEngine.LaunchShardFrom(newShardData, position + shardSpawnOffset * 0.3f, shardSpawnOffset, angle);
				_shardsModel.activeShardsCount++;
			}
		}

		Vector2 Vector2FromAngle(float angle)
		{
			angle *= Mathf.Deg2Rad;
			return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
		}
	}
}
