/*
 * Plays a bubble's explosion after a distance-based delay and then spawns its shards. Execute
 * reads the colour, position and rotation up front and takes the delay from the explosion data. It
 * then starts one of two coroutines: anti-gravity bubbles use the add-on engine's animations, and
 * all others use the bubble engine's. In a chain reaction, gameplay is paused for a flash
 * animation before the pop.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class PlayDelayedExplosionAndSpawnShardsCommand : BaseNoAllocCommand
	{
		[Inject] protected IBubblesEngine _bubblesEngine;
		[Inject] protected ICoroutineRunner _coroutineRunner;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected GameplayEngines _gameplayEngines;
		
		public void Execute(BubbleData bubbleData, ExplodeGridNodesEffectData explosionEffectData, bool isChainReaction)
		{
			// These values are captured before the coroutine starts; the coroutines never read
			// bubbleData afterwards.
			BubbleColor color = bubbleData.color;
			Vector2 position = _bubblesEngine.GetBubblePosition(bubbleData);
			Quaternion rotation = _bubblesEngine.GetBubbleRotation(bubbleData);
			float delay = explosionEffectData.GetExplosionDelayForPosition(position);

			// A node with anti-gravity data selects the add-on engine's flash and pop animations.
			bool isAntiGravity = bubbleData.GridNodeData.antiGravityData != null;
			if (isAntiGravity)
			{
				_coroutineRunner.StartRoutine(RunAntiGravityExplosion(color, position, delay, isChainReaction));
			}
			else
			{
				_coroutineRunner.StartRoutine(Run(color, position, rotation, delay, isChainReaction));
			}
		}
		
		private IEnumerator RunAntiGravityExplosion(BubbleColor color, Vector2 position, float delay, bool isChainReaction)
		{
			if (isChainReaction)
			{
				// The pause covers only the flash. The delayed pop runs unpaused, and shards spawn
				// only after the pop animation finishes.
				_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.ChainReaction);
				yield return _gameplayEngines.AntiGravityAddOnEngine.StartFlashAnimation(color, position);
				_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.ChainReaction);
			}
			
			yield return _gameplayEngines.AntiGravityAddOnEngine.StartPopAnimation(color, position, delay);
			_gameplayNoAllocCommands.SpawnShardsCommand.Execute(position, color);
		}
		
		private IEnumerator Run(BubbleColor color, Vector2 position, Quaternion rotation, float delay, bool isChainReaction)
		{
			if (isChainReaction)
			{
				// Same pause bracket as the anti-gravity path, here around the bubble engine's
				// flash.
				_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.ChainReaction);
				yield return _bubblesEngine.StartFlashBubbleAnimation(color, position, rotation);
				_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.ChainReaction);
			}
			
			yield return _bubblesEngine.StartExplodeBubbleAnimation(color, position, rotation, delay);
			_gameplayNoAllocCommands.SpawnShardsCommand.Execute(position, color);
		}
	}
}
