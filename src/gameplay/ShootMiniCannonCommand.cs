/*
 * Fires a mini cannon as a coroutine-driven command. Run removes the cannon from the active list
 * and reads its transform, then alternates engine animations with game effects. It waits for the
 * shoot preparation, then launches a bubble along the cannon's z rotation. Next it waits for the
 * explosion preparation, then blasts grid nodes, bouncers and sliders within a fixed radius. Last,
 * it waits for the cannon's own explosion. The position is read again after the waits, so the
 * blast is centred where the cannon is at that moment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class ShootMiniCannonCommand : BaseAsyncCommand
	{
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected LevelModel _levelModel;
		[Inject] protected IBubblesEngine _bubblesEngine;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected IGridNodeEngine _gridNodeEngine;
		[Inject] protected MiniCannonModel _miniCannonModel;
		[Inject] protected GameplayStateModel _gameplayStateModel;

		private const float EXPLOSION_RADIUS = 1.75f;

		public void ExecuteAsync(MiniCannonData miniCannonData)
		{
			StartCoroutine(Run(miniCannonData));
		}

		private IEnumerator Run(MiniCannonData miniCannonData)
		{
			// Removed before the first yield, so the list no longer holds this cannon while its
			// animations play.
			_miniCannonModel.activeMiniCannons.Remove(miniCannonData);

			Transform miniCannonReferenceObject = _gameplayEngines.miniCannonEngine.GetMiniCannonTransform(miniCannonData);

			yield return _gameplayEngines.miniCannonEngine.PrepareShootMiniCannon(miniCannonData);

			ShootBubbleFromMiniCannon(miniCannonData, miniCannonReferenceObject.localRotation.eulerAngles.z, miniCannonReferenceObject.position);

			yield return _gameplayEngines.miniCannonEngine.PrepareExplosionMiniCannon(miniCannonData);

			ExplodeElementsAroundMiniCannon(miniCannonReferenceObject.position);

			yield return _gameplayEngines.miniCannonEngine.ExplodeMiniCannon(miniCannonData);
		}

		private void ShootBubbleFromMiniCannon(MiniCannonData miniCannonData, float angle, Vector3 position)
		{
			// The spawn and the node-list update sit between the begin and end state-change
			// commands, and isDirty is set just before the end.
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			PlaySoundCommand.Data soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.CANNON_SHOT, Random.Range(1.1f, 1.3f), 1f, Sounds.Gameplay.CANNON_SHOT_VARIATIONS);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);

			GridNodeData newGridNodeData = null;

			switch (miniCannonData.type)
			{
				case MiniCannonConfig.BubbleLoadType.Sticky:
					StickyBubbleData stickyBubbleData = new StickyBubbleData();
					_gameplayEngines.stickyBubbleEngine.SpawnAndShootStickyBubble(stickyBubbleData, angle, position);
					newGridNodeData = stickyBubbleData.GridNodeData;
					break;
				case MiniCannonConfig.BubbleLoadType.Iron:
					IronBubbleData ironBubbleData = new IronBubbleData();
					_gameplayEngines.ironBubbleEngine.SpawnAndShootIronBubble(ironBubbleData, angle, position);
					newGridNodeData = ironBubbleData.GridNodeData;
					break;
				case MiniCannonConfig.BubbleLoadType.Colored:
				case MiniCannonConfig.BubbleLoadType.Black:
					// Colored and black loads share this path. The bubble is set falling and
					// on-screen before it is launched.
					BubbleData newBubbleData = new BubbleData { color = miniCannonData.color, state = BubbleState.Falling, isCompletelyOnScreen = true };
					newBubbleData.MarkAsFalling();
					newGridNodeData = newBubbleData.GridNodeData;
					_bubblesEngine.SpawnAndShootBubble(newBubbleData, angle, position);
					break;
				default:
					// An unsupported type logs an error and spawns nothing, but the state change
					// still runs from begin to end.
					SBDebug.LogError("Unsupported type for MiniCannon::ShootNewBubble: " + miniCannonData.type);
					break;
			}
			if (newGridNodeData != null)
			{
				// Each spawned node is marked dropped and registered in the level's node list.
				newGridNodeData.isDropped = true;
				_levelModel.gridNodeList.Add(newGridNodeData);
			}
			_gameplayStateModel.isDirty = true;

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		private void ExplodeElementsAroundMiniCannon(Vector3 position)
		{
			CircularAreaVO areaData = new CircularAreaVO
			{
				center = position,
				radius = EXPLOSION_RADIUS
			};

			List<GridNodeData> gridNodeToExplodeList = _gridNodeEngine.FindGridNodesInArea(areaData, true);
			
			_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(gridNodeToExplodeList, position, GridNodesExplosionReason.MiniCannon));

			// Either bouncer engine may be null, so each is checked. Grid nodes in the area are
			// exploded either way.
			if (_gameplayEngines.breakableBouncersEngine != null)
			{
				_gameplayEngines.breakableBouncersEngine.MeltBouncersInArea(areaData);
			}

			if (_gameplayEngines.slidingBouncersEngine != null)
			{
				_gameplayEngines.slidingBouncersEngine.AddExplosionForceInArea(areaData, 50f);
			}
		}
	}
}
