/*
 * Keeps the shared geyser model in step with sensor signals. A geyser reaching the screen is added
 * to the on-screen list. A geyser hitting the level bottom is dropped from that list, cleared if
 * it was the active geyser, and handed to the geyser engine for destruction. Listeners are added
 * in OnPostConstruct and removed in OnDeconstruct.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GeyserController : BaseController
	{
		[Inject]
		protected IOnScreenSensorEngine _onScreenSensorEngine;

		[Inject]
		protected ILevelBottomSensorEngine _levelBottomSensorEngine;

		[Inject]
		protected GeyserModel _geyserModel;

		[Inject]
		protected GameplayEngines _gameplayEngines;

		protected override void OnPostConstruct()
		{
			_onScreenSensorEngine.GeyserEnteredScreenSignal.AddListener(HandleGeyserEnteredScreenSignal);
			_levelBottomSensorEngine.GeyserTriggerSignal.AddListener(HandleGeyserLevelBottomSignal);
		}

		protected override void OnDeconstruct()
		{
			_onScreenSensorEngine.GeyserEnteredScreenSignal.RemoveListener(HandleGeyserEnteredScreenSignal);
			_levelBottomSensorEngine.GeyserTriggerSignal.RemoveListener(HandleGeyserLevelBottomSignal);
		}

		private void HandleGeyserEnteredScreenSignal(GeyserData data)
		{
			_geyserModel.geysersOnScreen.Add(data);
		}

		private void HandleGeyserLevelBottomSignal(GeyserData data)
		{
			if (data == _geyserModel.currentActiveGeyser)
			{
				_geyserModel.currentActiveGeyser = null;
			}

			_geyserModel.geysersOnScreen.Remove(data);
			_gameplayEngines.geyserEngine.Destroy(data);
		}
	}
}
