/*
 * Keeps the active shard count in step with collection. While constructed, it listens for shards
 * collected by the cauldrons engine. For each one, it removes the shard's behaviour and lowers the
 * count.
 */
using JetBrains.Annotations;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	[UsedImplicitly]
	public class ShardsController : BaseController
	{
		[Inject] protected ShardsModel              _shardsModel;
		[Inject] protected ICauldronsEngine         _cauldronsEngine;
		[Inject] protected IShardsEngine            _shardsEngine;


		protected override void OnPostConstruct()
		{
			_cauldronsEngine.ShardCollectedSignal.AddListener(HandleShardCollected);
		}

		protected override void OnDeconstruct()
		{
			_cauldronsEngine.ShardCollectedSignal.RemoveListener(HandleShardCollected);
		}

		void HandleShardCollected(ShardData shard)
		{
			_shardsEngine.RemoveShard(shard);
			// Counterpart of the increment made for each shard launched by SpawnShardsCommand.
			_shardsModel.activeShardsCount--;
		}
	}
}
