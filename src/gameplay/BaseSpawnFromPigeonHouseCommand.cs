/*
 * Lets the lowest pigeon house throw projectiles at grid bubbles. Subclasses decide how many
 * projectiles there are, which bubbles qualify, and how a throw starts and finishes. Run looks for
 * candidates first among nodes reported by hinge attractor switches, and falls back to on-screen
 * bubbles that pass IsValidTarget when too few are found. It then starts one ThrowProjectile
 * coroutine per projectile and waits for all of them. Each throw plays the house animation and
 * waits until the engine's throw signal hands back the launch point through HandleThrowSignal,
 * which is stored in the two private fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{

	public abstract class BaseSpawnFromPigeonHouseCommand : AsyncCommand
	{

		[Inject]
		protected PigeonHouseModel         _pigeonHouseModel;

		[Inject]
		protected GameplayStateModel       _gameplayStateModel;

		[Inject]
		protected LogicModel               _logicModel;

		[Inject]
		protected GameplayEngines          _gameplayEngines;

		[Inject]
		protected IBubblesEngine           _bubblesEngine;

		[Inject]
		protected GameplayNoAllocCommands  _gameplayNoAllocCommands;

		bool _isWaitingForThrowSignal;
		Vector2 _throwOrigin;

		protected override IEnumerator Run()
		{
			// Nothing is thrown when no house remains; ThrowProjectile reads the lowest house
			// again for its position and penalty reset.
			if (_pigeonHouseModel.LowestPigeonHouse != null)
			{
				var projectileCount = GetProjectileCount();
				
				// Find bubbles attracted to hinge attractor switch
				var allAttractingGridNodes = new List<GridNodeData>();

				foreach (var sw in _logicModel.hingeAttractorSwitches)
				{
					allAttractingGridNodes.AddRange(sw.GetAttractingGridNodes());
				}

				var spawnCandidates = allAttractingGridNodes
					.FindAll(n => n.BubbleData != null && IsValidTarget(n.BubbleData))
					.ConvertAll(n => n.BubbleData);

				// If we dont have enough candidates, find random other bubbles that are candidates
				if(spawnCandidates.Count < projectileCount)
				{
					spawnCandidates = _gameplayStateModel.onScreenBubbles.FindAll(IsValidTarget);
				}

				var coroutine = new List<Coroutine>();
				// The loop ends after projectileCount throws or once the candidate list is empty,
				// whichever comes first.
				for (int i = projectileCount; spawnCandidates.Count > 0 && i > 0;  i--)
				{
					var candidate = spawnCandidates.PopAny();
					coroutine.Add(StartCoroutine(ThrowProjectile(candidate)));
				}

				// The coroutines run side by side, and Run finishes only after the last one has
				// been waited on.
				for (int i = 0; i < coroutine.Count; i++)
				{
					yield return coroutine[i];
				}
			}
		}

		IEnumerator ThrowProjectile(BubbleData candidate)
		{
			var candidatePosition = _bubblesEngine.GetBubblePosition(candidate);
			var housePosition     = _gameplayEngines.pigeonHouseEngine.GetHousePosition(_pigeonHouseModel.LowestPigeonHouse);
			_pigeonHouseModel.LowestPigeonHouse.penaltyCounter = 0;
			_isWaitingForThrowSignal = true;
			_gameplayEngines.pigeonHouseEngine.ThrowHingeSignal.AddListener(HandleThrowSignal);
			_gameplayEngines.pigeonHouseEngine.PlayThrowHingeAnimation(candidatePosition.x < housePosition.x);
			var throwData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.PIGEON_HOUSE_HINGE_THROW);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(throwData);
			// The HandleThrowSignal listener releases this wait and fills _throwOrigin before
			// StartThrow uses it.
			yield return new WaitWhile(() => _isWaitingForThrowSignal);
			_gameplayEngines.pigeonHouseEngine.ThrowHingeSignal.RemoveListener(HandleThrowSignal);

			// The bubble may have left the grid while the animation played, so the throw starts
			// only if it is still a grid bubble. isThrowTarget marks it so that IsValidTarget
			// implementations such as the hinge command can skip it.
			if (candidate.state == BubbleState.Grid)
			{
				candidate.isThrowTarget = true;
				yield return StartThrow(candidate, _throwOrigin);
			}

			// This is checked again after StartThrow because the target can leave the grid during
			// the flight; in that case the disappointed sound plays instead of CompleteThrow.
			if (candidate.state == BubbleState.Grid)
			{
				CompleteThrow(candidate);
				candidate.isThrowTarget = false;
			}
			else
			{
				var sound = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.PIGEON_DISAPPOINTED,
					variationsCount: Sounds.Gameplay.PIGEON_DISAPPOINTED_VARIATIONS);
				_gameplayNoAllocCommands.PlaySoundCommand.Execute(sound);
			}
		}

		void HandleThrowSignal(Vector2 position)
		{
			_throwOrigin = position;
			_isWaitingForThrowSignal = false;
		}

		protected abstract int GetProjectileCount();
		
		protected abstract bool IsValidTarget(BubbleData bubbleData);
		
		protected abstract IEnumerator StartThrow(BubbleData candidate, Vector2 throwOrigin);

		protected abstract void CompleteThrow(BubbleData candidate);
	}
}
