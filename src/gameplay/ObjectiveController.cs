/*
 * Passes the objective balloon's new heights to the balloon progress command. It subscribes when
 * the gameplay engines report loaded, and only if a balloon engine exists. On deconstruction it
 * unsubscribes from both signals.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ObjectiveController: BaseCommandController
	{
		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject]
		protected GameplayEngines _gameplayEngines;
		[Inject]
		protected GameplaySignals _gameplaySignals;

		protected override void OnPostConstruct()
		{
			_gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
		}

		private void HandleGameplayEnginesLoaded()
		{
			// Levels without a balloon engine attach no listener, so no progress updates happen.
			if (_gameplayEngines.objectiveBalloonEngine != null)
			{
				_gameplayEngines.objectiveBalloonEngine.BalloonReachedNewHeight.AddListener(
					HandleBalloonReachedNewHeight);
			}
		}

		protected override void OnDeconstruct()
		{
			if (_gameplayEngines.objectiveBalloonEngine != null)
			{
				_gameplayEngines.objectiveBalloonEngine.BalloonReachedNewHeight.RemoveListener(
					HandleBalloonReachedNewHeight);
			}
			_gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
		}

		private void HandleBalloonReachedNewHeight(ObjectiveBalloonData balloonData, float height)
		{
			// Only the height is forwarded; the balloon data argument is not used.
			_gameplayNoAllocCommands.UpdateObjectiveBalloonProgressCommand.Execute(height);
		}
	}
}
