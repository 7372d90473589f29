/*
 * Links the magnet engine to the bubble engine once the gameplay engines are loaded. It also
 * removes a magnet when the level bottom sensor reports it.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;


namespace fenlevio.gameplay {
	public class IronMagnetController : BaseController {
		#region Dependencies
		[Inject]
		protected IronMagnetModel _ironMagnetModel;
		[Inject]
		protected ILevelBottomSensorEngine _levelBottomSensorEngine;
		[Inject]
		protected GameplayEngines _gameplayEngines;
		[Inject]
		protected GameplaySignals _gameplaySignals;
		#endregion
		
		#region Construction & Destruction
		protected override void OnPostConstruct() {
			// Both listeners added here are removed in OnDeconstruct.
			_levelBottomSensorEngine.IronMagnetTriggerSignal.AddListener(HandleIronMagnetTrigger);
			_gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
		}

		protected override void OnDeconstruct() {
			_levelBottomSensorEngine.IronMagnetTriggerSignal.RemoveListener(HandleIronMagnetTrigger);
			_gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
		}
		#endregion

		void HandleGameplayEnginesLoaded() {
			// Either engine can be absent. The two are linked only when both exist.
			if (_gameplayEngines.ironMagnetEngine != null && _gameplayEngines.ironBubbleEngine != null) {
				_gameplayEngines.ironMagnetEngine.SetupForIronBubbles(_gameplayEngines.ironBubbleEngine);
			}
		}
		
		void HandleIronMagnetTrigger(IronMagnetData data) {
			// The engine only starts the magnet's fade-out here. The data leaves the model at
			// once, so later toggles no longer reach this magnet.
			_gameplayEngines.ironMagnetEngine.DestroyMagnet(data);
			_ironMagnetModel.ironMagnets.Remove(data);
		}
	}
}
