/*
 * On each gameplay state change, checks every pigeon house's bubble slots, clears slots whose
 * bubble has left the grid, and destroys houses left without a valid bubble. Destroyed houses are
 * removed from the model at once. Their objective update, destruction and the pigeon's flight to
 * the next house run later in a coroutine. When any house is destroyed, the camera shakes and
 * everything below the highest destroyed house's scrolled height explodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{

	public class PigeonHouseController : BaseController
	{
		[Inject]
		protected GameplaySignals         _gameplaySignals;

		[Inject]
		protected PigeonHouseModel        _pigeonHouseModel;

		[Inject]
		protected GameplayEngines         _gameplayEngines;

		[Inject]
		protected ICameraShakeEngine      _cameraShakeEngine;

		[Inject]
		protected ICoroutineRunner        _coroutineRunner;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		protected override void OnPostConstruct()
		{
			_gameplaySignals.gameplayStateChangedSignal.AddListener(OnGameplayStateChange);
		}

		protected override void OnDeconstruct()
		{
			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(OnGameplayStateChange);
		}

		void OnGameplayStateChange()
		{
			// Houses are collected first so that the house list is not changed while it is being
			// iterated.
			List<PigeonHouseData> destroyedHouses = new List<PigeonHouseData>(1);

			for (int i = 0; i < _pigeonHouseModel.pigeonHouses.Count; i++)
			{
				var house = _pigeonHouseModel.pigeonHouses[i];
				ValidateBubblesOfHouse(house);

				if (!house.HasValidBubble)
				{
					destroyedHouses.Add(house);
				}
			}

			// Height is the house Y plus its camera scroll offset. Starting from 0 means negative
			// heights never raise the line: heights -2 and 3 give 3, while -2 alone gives 0.
			var maxHouseHeight = 0f;
			for (int i = 0; i < destroyedHouses.Count; i++)
			{
				var house = destroyedHouses[i];

				var houseHeight = _gameplayEngines.pigeonHouseEngine.GetHousePosition(house).y + house.cameraScrollOffset;
				if (houseHeight > maxHouseHeight)
					maxHouseHeight = houseHeight;

				_pigeonHouseModel.pigeonHouses.Remove(house);
				_coroutineRunner.StartRoutine(DestroyHouseRoutine(house));
			}

			if (destroyedHouses.Count > 0)
			{
				_cameraShakeEngine.ShakeForPigeonHouse();
				_gameplayNoAllocCommands.ExplodeAllThingsBelowHeightCommand.Execute(maxHouseHeight);
			}
		}

		IEnumerator DestroyHouseRoutine(PigeonHouseData house)
		{
			// Skips one frame, so the destruction starts after the current state-change handling
			// has finished.
			yield return null;

			_gameplayNoAllocCommands.UpdateObjectiveCommand.Execute(ObjectiveType.PigeonHouse, 1);
			yield return _gameplayEngines.pigeonHouseEngine.DestroyHouse(house);

			// This is read after the house was removed from the list above; a null result sends
			// the pigeon off screen instead of to another house.
			if (_pigeonHouseModel.LowestPigeonHouse != null)
			{
				yield return _gameplayEngines.pigeonHouseEngine.FlyPigeonToNextHouse(_pigeonHouseModel.LowestPigeonHouse);
				_gameplayEngines.pigeonHouseEngine.ActivatePigeonIdleAnimations(_pigeonHouseModel.LowestPigeonHouse);
				_gameplayNoAllocCommands.PlaySoundCommand.Execute(new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.PIGEON_ENTER_HOUSE));
			}
			else
			{
				_gameplayEngines.pigeonHouseEngine.FlyPigeonOutOfTheScreen();
			}
		}

		void ValidateBubblesOfHouse(PigeonHouseData pigeonHousedata)
		{
			ValidateBubble(PigeonHouseBubblePosition.TopLeft,ref pigeonHousedata);
			ValidateBubble(PigeonHouseBubblePosition.TopRight,ref pigeonHousedata);
			ValidateBubble(PigeonHouseBubblePosition.BottomRight,ref pigeonHousedata);
			ValidateBubble(PigeonHouseBubblePosition.BottomLeft,ref pigeonHousedata);
			ValidateBubble(PigeonHouseBubblePosition.Bottom,ref pigeonHousedata);
		}
		
		void ValidateBubble(PigeonHouseBubblePosition position,ref PigeonHouseData pigeonHousedata)
		{
			// The enum value doubles as the slot index in connectedBubbles.
			int index = (int)position;
			// A slot is cleared only when it holds a bubble that is no longer in the grid, and its
			// joints are destroyed before the slot is emptied.
			if (pigeonHousedata.connectedBubbles[index] != null && pigeonHousedata.connectedBubbles[index].state != BubbleState.Grid)
			{
				_gameplayEngines.pigeonHouseEngine.DestroyJoints(pigeonHousedata,position);
				pigeonHousedata.SetBubble(position, null);
			}
		}

	}

}
