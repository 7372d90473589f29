/*
 * Plays the floaty-bubble pop sound each time the anti-gravity engine reports that an add-on was
 * destroyed. The engine may not exist at construction, so the controller first waits for
 * gameplayEnginesLoadedSignal and then subscribes only if that engine is present.
 */
using System;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class AntiGravityAddOnController : BaseController
	{
		[Inject] 
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject] 
		protected GameplaySignals _gameplaySignals;

		[Inject] 
		protected GameplayEngines _gameplayEngines;

		protected override void OnPostConstruct()
		{
			_gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
		}

		private void HandleGameplayEnginesLoaded()
		{
			if(_gameplayEngines.AntiGravityAddOnEngine != null)
				_gameplayEngines.AntiGravityAddOnEngine.AntiGravityAddOnDestroyedSignal.AddListener(HandleAntiGravityAddOnDestroyed);
		}

		/// <summary>
		/// The engine listener is removed only when the engine exists, matching the guarded subscribe.
		/// </summary>
		protected override void OnDeconstruct()
		{
			_gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
			if (_gameplayEngines.AntiGravityAddOnEngine != null) {
				_gameplayEngines.AntiGravityAddOnEngine.AntiGravityAddOnDestroyedSignal.RemoveListener(HandleAntiGravityAddOnDestroyed);
			}
		}

		public void HandleAntiGravityAddOnDestroyed()
		{
			// Each pop passes a random value between 1.1 and 1.3, so repeated pops differ,
			// together with the pop's variations constant.
			PlaySoundCommand.Data soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.FLOATY_BUBBLE_POP, UnityEngine.Random.Range(1.1f, 1.3f), 1.0f, Sounds.Gameplay.FLOATY_BUBBLE_POP_VARIATIONS);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);
		}
	}
}
