/*
 * Collects one shard. Execute starts a coroutine that reads the shard's colour, position, rotation
 * and velocity, then removes the shard from the shards engine. The coroutine waits for the UI
 * collection animation to finish. It then runs the companion power-up collection command and
 * decrements the active shard count.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class StartShardCollectionCommand : BaseNoAllocCommand
	{
		[Inject] protected ICoroutineRunner _coroutineRunner;
		[Inject] protected IShardsEngine _shardsEngine;
		[Inject] protected ShardsModel _shardsModel;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(ShardData data)
		{
			_coroutineRunner.StartRoutine(CollectShardRoutine(data));
		}

		private IEnumerator CollectShardRoutine(ShardData data)
		{
			BubbleColor bubbleColor = data.color;
			// Motion state is read before RemoveShard, and the engine is not queried for this
			// shard after it is removed.
			Vector3 position = _shardsEngine.GetShardPosition(data);
			Quaternion rotation = _shardsEngine.GetShardRotation(data);
			Vector3 velocity = _shardsEngine.GetShardVelocity(data);

			_shardsEngine.RemoveShard(data);

			GameplayUIRoot gameplayUiRoot = SceneRoot.GetInstance<GameplayUIRoot>();
			yield return gameplayUiRoot.StartShardCollection(bubbleColor, position, rotation, velocity);

			_gameplayNoAllocCommands.CollectForAndTrySpawningCompanionPowerUpsCommand.Execute(data);
			
			// The count drops only after the animation and the collection command, so a flying
			// shard still counts as active.
			_shardsModel.activeShardsCount--;
		}
	}
}
