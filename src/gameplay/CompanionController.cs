/*
 * Routes gameplay events to companion commands: each collected bubble or shard charges the
 * companion gauge and tries a spawn, and when level scrolling stops a spawn is tried again without
 * charging. Listeners are added after construction and removed on deconstruction using the same
 * method references, so each add and remove pair must stay matched.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class CompanionController : BaseCommandController
	{
		[Inject] protected ICauldronsEngine _cauldronsEngine;
		[Inject] protected ILevelScrollEngine _levelScrollEngine;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		protected override void OnPostConstruct()
		{
			_cauldronsEngine.BubbleCollectedSignal.AddListener(HandleBubbleCollected);
			_cauldronsEngine.ShardCollectedSignal.AddListener(HandleShardCollected);
			_levelScrollEngine.StoppedScrollingSignal.AddListener(HandleLevelStoppedScrolling);
		}

		protected override void OnDeconstruct()
		{
			_cauldronsEngine.BubbleCollectedSignal.RemoveListener(HandleBubbleCollected);
			_cauldronsEngine.ShardCollectedSignal.RemoveListener(HandleShardCollected);
			_levelScrollEngine.StoppedScrollingSignal.RemoveListener(HandleLevelStoppedScrolling);
		}

		private void HandleBubbleCollected(BubbleData bubble)
		{
			HandleCollected(bubble);
		}

		private void HandleShardCollected(ShardData shard)
		{
			HandleCollected(shard);
		}

		/// <summary>
		/// Bubbles and shards share this path through their common collectible interface, so both
		/// feed the gauge the same way.
		/// </summary>
		private void HandleCollected(ICompanionCollectible collectible)
		{
			_gameplayNoAllocCommands.CollectForAndTrySpawningCompanionPowerUpsCommand.Execute(collectible);
		}

		private void HandleLevelStoppedScrolling()
		{
			_gameplayNoAllocCommands.TrySpawningCompanionPowerUpsCommand.Execute();
		}
	}
}
