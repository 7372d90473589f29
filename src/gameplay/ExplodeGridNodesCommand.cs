/*
 * Explodes a set of grid nodes. Each non-black bubble counts as a gathered resource, and each
 * bubble starts its delayed explosion. Then, inside a begin/end gameplay state change, the code
 * updates combo and score, activates power-ups, plays the sound, removes the nodes and drops what
 * is left unhinged. Camera shake, scaled by the node count, runs last, after the state change has
 * ended.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class ExplodeGridNodesCommand : BaseNoAllocCommand
	{
		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected ICameraShakeEngine _cameraShakeEngine;

		[Inject]
		protected BubbleColorModel _bubbleColorModel;
		
		[Inject]
		protected GatheredResourcesModel _gatheredResourcesModel;

		[Inject]
		protected PauseModel _pauseModel;

		public void Execute(ExplodeGridNodesEffectData effectData)
		{
			// Returning on an empty list keeps the slow-motion sound and the state change calls
			// from running.
			if (effectData.gridNodes.Count == 0) 
			{
				return;
			}
			// Burst effects and the slow-motion sound need two things: the grid-or-falling reason,
			// and chain reaction effects not disabled by fireworks.
			bool shouldPlayBurstEffectsForNewNodes = effectData.explosionReason == GridNodesExplosionReason.GridOrFallingToGrid
			                                         && !_pauseModel.isChainReactionEffectDisabledByFireworks;

			if (shouldPlayBurstEffectsForNewNodes)
			{
				var slowmoSoundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.SLOWMOTION_START, 0.3f, 1f, 1, true);
				_gameplayNoAllocCommands.PlaySoundCommand.Execute(slowmoSoundData);
			}

			for (int i = 0; i < effectData.gridNodes.Count; i++) {
				GridNodeData gridNode = effectData.gridNodes [i];
				if (gridNode.BubbleData != null) {
					BubbleData bubbleData = gridNode.BubbleData;
					// Black bubbles still explode but add nothing to gathered resources.
					if(bubbleData.color != BubbleColor.Black) {
						ColorGroup colorGroup = _bubbleColorModel.ColorGroupFromColor(bubbleData.color);
						_gatheredResourcesModel.CollectBubble(colorGroup);
					}

					_gameplayNoAllocCommands.PlayDelayedExplosionAndSpawnShardsCommand.Execute(bubbleData, effectData, shouldPlayBurstEffectsForNewNodes);
				}
			}

			// Resources are pushed once, after all bubbles are counted, and outside the state
			// change block.
			_gameplayNoAllocCommands.UpdateGatheredResourcesCommand.Execute();
			
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
			_gameplayNoAllocCommands.IncrementScoreComboCommand.Execute(effectData.gridNodes, effectData.explosionReason, effectData.hasInitiatorPosition, effectData.initiatorPosition);
			
			_gameplayNoAllocCommands.UpdateScoreCommand.Execute(effectData.gridNodes, ScoreEarningReason.Explosion, effectData.explosionReason);
			_gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute (effectData.gridNodes, Vector2.zero);
			if (effectData.gridNodes.Count > 0) {
				_gameplayNoAllocCommands.PlayGridNodesExplosionSound.Execute(effectData);
				_gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(effectData);
			}

			_gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute(effectData.explosionReason);
			_gameplayNoAllocCommands.ShowGoodShotOrScoreEffectCommand.Execute ();
			
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();

			_cameraShakeEngine.ShakeWithGridNodesExploded(effectData.gridNodes.Count);
		}
	}
}
