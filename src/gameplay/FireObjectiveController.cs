/*
 * Turns fire-objective events into commands and engine calls. Listeners are attached only after
 * the gameplay engines report that they are loaded. At that point the fire-objective and turbine
 * engines are null-checked, and a missing engine gets no listener. Bubble and fireball hits become
 * no-alloc commands. A flammable passing a turbine catches fire only under a screen-position
 * check. Flammables and delimiters reaching the level bottom are destroyed through the engine.
 */
using fenlevio.foundation;
using Debug = UnityEngine.Debug;

namespace fenlevio.gameplay
{
	public class FireObjectiveController : BaseCommandController
	{
		[Inject] protected GameplaySignals _gameplaySignals;
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected ILevelBottomSensorEngine _levelBottomSensorEngine;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected ILevelScrollEngine _levelScrollEngine;

		protected override void OnPostConstruct()
		{
			_gameplaySignals.gameplayEnginesLoadedSignal.AddListener(OnGameplayEnginesLoaded);
		}
		
		/// <summary>
		/// Engine signals are subscribed here instead of in OnPostConstruct because the engines are
		/// checked only once loading has been signalled.
		/// </summary>
		private void OnGameplayEnginesLoaded()
		{
			if (_gameplayEngines.fireObjectiveEngine != null)
			{
				_gameplayEngines.fireObjectiveEngine.FlammableHitByBubbleSignal.AddListener(HandleFlammableHitByBubble);
				_gameplayEngines.fireObjectiveEngine.FlammableHitByFireballSignal.AddListener(HandleFlammableHitByFireball);
			}

			if (_gameplayEngines.turbineEngine != null)
			{
				_gameplayEngines.turbineEngine.FireObjectiveFlammablePassedTurbineSignal.AddListener(
					HandleObjectiveFlammablePassedTurbine);
			}

			// The bottom sensor is injected directly and is not null-checked, so these two
			// listeners are attached whenever this runs.
			_levelBottomSensorEngine.FlammableTriggerSignal.AddListener(HandleFlammableReachedLevelBottom);
			_levelBottomSensorEngine.DelimiterTriggerSignal.AddListener(HandleDelimiterReachedLevelBottom);
		}

		protected override void OnDeconstruct()
		{
			if (_gameplayEngines.fireObjectiveEngine != null)
			{
				_gameplayEngines.fireObjectiveEngine.FlammableHitByBubbleSignal.RemoveListener(HandleFlammableHitByBubble);
				_gameplayEngines.fireObjectiveEngine.FlammableHitByFireballSignal.RemoveListener(HandleFlammableHitByFireball);
			}
			
			_levelBottomSensorEngine.FlammableTriggerSignal.RemoveListener(HandleFlammableReachedLevelBottom);
			_levelBottomSensorEngine.DelimiterTriggerSignal.RemoveListener(HandleDelimiterReachedLevelBottom);
			_gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(OnGameplayEnginesLoaded);
		}

		private void HandleFlammableHitByBubble(FireObjectiveFlammableData flammable, BubbleData bubble)
		{
			_gameplayNoAllocCommands.FlammableHitByBubbleCommand.Execute(flammable, bubble);
		}

		private void HandleFlammableHitByFireball(FireObjectiveFlammableData flammable)
		{
			_gameplayNoAllocCommands.FlammableHitByFireCommand.Execute(flammable);
		}

		private void HandleObjectiveFlammablePassedTurbine(FireObjectiveFlammableData flammable,
			TurbineData turbineData)
		{
			float flammableY = _gameplayEngines.fireObjectiveEngine.GetFlammableYPosition(flammable);
			float screenTopY = _levelScrollEngine.GetCurrentScreenTopY();
			// The flammable catches fire only when its y is less than the current screen top y.
			// For example, y 40 against a top of 50 ignites, while y 60 does not.
			if (flammableY < screenTopY)
			{
				_gameplayNoAllocCommands.FlammableHitByFireCommand.Execute(flammable);
			}
		}

		private void HandleFlammableReachedLevelBottom(FireObjectiveFlammableData flammable)
		{
			// The flag is set before the engine destroys the flammable, so anyone holding this
			// data can see that it is gone.
			flammable.isDestroyed = true;
			_gameplayEngines.fireObjectiveEngine.DestroyFlammable(flammable);
		}

		private void HandleDelimiterReachedLevelBottom(FireObjectiveDelimiterData delimiter)
		{
			_gameplayEngines.fireObjectiveEngine.DestroyDelimiter(delimiter);
		}
	}
}
