/*
 * Switches the active geyser: it turns off the current one, then draws the next at random from the
 * geysers on screen and turns it on. On the first activation the pool narrows to geysers marked to
 * start first, if there are any. The pool is then cut to the geysers blown the fewest times, so
 * activations spread evenly across geysers.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ActivateNextGeyserCommand : BaseNoAllocCommand
	{
		[Inject] protected GeyserModel _geyserModel;
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected IAudioEngine _audioEngine;

		[UsedImplicitly]
		public void Execute()
		{
			bool isFirstActiveGeyser = false;
			if (_geyserModel.currentActiveGeyser != null)
			{
				TurnOffGeyser(_geyserModel.currentActiveGeyser);
			}
			else
			{
				isFirstActiveGeyser = true;
			}

			var currentlyActiveGeysers = new List<GeyserData>(_geyserModel.geysersOnScreen);
			if (isFirstActiveGeyser)
			{
				var startFirstGeysers = currentlyActiveGeysers.FindAll(g => g.startsFirst);
				if (startFirstGeysers.Count > 0)
				{
					currentlyActiveGeysers = startFirstGeysers;
				}
			}
			
			KeepLowestBlowCount(currentlyActiveGeysers);
			
			var hasCurrentGeyser = currentlyActiveGeysers.IndexOf(_geyserModel.currentActiveGeyser);
			bool currentGeyserIsAvailable = hasCurrentGeyser >= 0;
			
			// Drawing from one fewer slot and shifting any index at or past the current geyser up
			// by one excludes it. For example, with pool [A,B,C] and current B at index 1, the
			// draw is 0 or 1, and 1 becomes 2, giving A or C.
			int max = currentlyActiveGeysers.Count - (currentGeyserIsAvailable ? 1 : 0);
			int randomIndex = UnityEngine.Random.Range(0, max);
			
			if (currentGeyserIsAvailable && randomIndex >= hasCurrentGeyser)
			{
				randomIndex++;
			}
			
			// An empty pool, or one holding only the current geyser, makes Range(0,0) return 0,
			// which may be shifted to 1. Either way the index falls past the end, so no geyser is
			// turned on.
			if (randomIndex < currentlyActiveGeysers.Count)
			{
				var nextGeyser = currentlyActiveGeysers[randomIndex];
				_geyserModel.currentActiveGeyser = nextGeyser;
				TurnOnGeyser(nextGeyser);
			}
			else
			{
				_geyserModel.currentActiveGeyser = null;
			}
		}

		private void TurnOnGeyser(GeyserData geyserData)
		{
			geyserData.blowCount++;
			_gameplayEngines.geyserEngine.TurnOn(geyserData);
			_audioEngine.PlaySFX(Sounds.Gameplay.Geysers.ACTIVATION, false, 0, 1f, 0.7f);
		}

		private void TurnOffGeyser(GeyserData geyserData)
		{
			_gameplayEngines.geyserEngine.TurnOff(geyserData);
		}

		private static void KeepLowestBlowCount(List<GeyserData> geysers)
		{
			geysers.Sort(LeastBlowCountFirst);
			// Walking backwards keeps the remaining indices valid after RemoveAt, and geysers[0]
			// stays the lowest count throughout.
			for (int index = geysers.Count; index > 0;)
			{
				--index;
				GeyserData geyserData = geysers[index];
				if (geyserData.blowCount > geysers[0].blowCount)
				{
					geysers.RemoveAt(index);
				}
			}
		}

		private static int LeastBlowCountFirst(GeyserData geyserA, GeyserData geyserB)
		{
			return geyserA.blowCount.CompareTo(geyserB.blowCount);
		}
	}
}
