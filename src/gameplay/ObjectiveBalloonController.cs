/*
 * Connects balloon events to gameplay effects. At construction it listens for the balloon entering
 * the level bottom and for the engines being loaded. The balloon engine's passed-node and
 * passed-bouncer signals can only be joined once the engines exist, so they are wired in that
 * second handler. Grid nodes that pass the balloon are burned with the fire-hit command, and they
 * trigger the side flame only when that command reports success. Passing breakable bouncers are
 * always melted and flamed.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ObjectiveBalloonController : BaseController
	{
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected ILevelBottomSensorEngine _levelBottomSensorEngine;
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected GameplaySignals _gameplaySignals;

		protected override void OnPostConstruct()
		{
			_levelBottomSensorEngine.ObjectiveBalloonTriggerSignal.AddListener(HandleObjectiveBalloonEntersLevelBottom);
			_gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
		}

		void HandleGameplayEnginesLoaded()
		{
			if (_gameplayEngines.objectiveBalloonEngine != null)
			{
				_gameplayEngines.objectiveBalloonEngine.GridNodePassedBalloon.AddListener(HandleGridNodePassedBalloon);
				_gameplayEngines.objectiveBalloonEngine.BreakableBouncerPassedBalloon.AddListener(HandleBreakableBouncerPassedBalloon);
			}
		}

		protected override void OnDeconstruct()
		{
			_levelBottomSensorEngine.ObjectiveBalloonTriggerSignal.RemoveListener(HandleObjectiveBalloonEntersLevelBottom);
			_gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);

			// The balloon engine may be absent, and in that case the passed-object listeners were
			// never added.
			if (_gameplayEngines.objectiveBalloonEngine != null)
			{
				_gameplayEngines.objectiveBalloonEngine.GridNodePassedBalloon.RemoveListener(HandleGridNodePassedBalloon);
				_gameplayEngines.objectiveBalloonEngine.BreakableBouncerPassedBalloon.RemoveListener(HandleBreakableBouncerPassedBalloon);
			}
		}

		void HandleObjectiveBalloonEntersLevelBottom(ObjectiveBalloonData objectiveBalloon)
		{
			_gameplayEngines.objectiveBalloonEngine.EscapeLevelBottom(objectiveBalloon);
		}

		void HandleGridNodePassedBalloon(GridNodeData gridNodeData, ObjectiveBalloonData balloonData)
		{
			if (_gameplayNoAllocCommands.FireHitsGridNodeCommand.Execute(gridNodeData, GridNodesExplosionReason.ObjectiveObstacleCleared))
			{
				_gameplayEngines.objectiveBalloonEngine.ShowSideFlameEffect(balloonData);
			}
		}
		void HandleBreakableBouncerPassedBalloon(BreakableBouncerData data, ObjectiveBalloonData balloonData)
		{
			// Neither call's result is checked, so every bouncer that passes both melts and
			// triggers the flame.
			_gameplayEngines.breakableBouncersEngine.MeltBouncer(data);
			_gameplayEngines.objectiveBalloonEngine.ShowSideFlameEffect(balloonData);
		}
	}
}
