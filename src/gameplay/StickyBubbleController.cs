using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Snaps what a sticky bubble touches to it, once the level's sticky bubble engine is loaded.
	/// </summary>
	public class StickyBubbleController : BaseController
	{
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected GameplaySignals _gameplaySignals;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		private IStickyBubbleEngine _stickyBubbleEngine;

		protected override void OnPostConstruct()
		{
			_gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
		}

		protected override void OnDeconstruct()
		{
			_gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
			if (_stickyBubbleEngine != null)
			{
				_stickyBubbleEngine.OnSnapStickyBubbleSignal.RemoveListener(HandleSnapStickyBubble);
				_stickyBubbleEngine = null;
			}
		}

		/// <summary>
		/// Levels without sticky bubbles load no sticky bubble engine.
		/// </summary>
		private void HandleGameplayEnginesLoaded()
		{
			_stickyBubbleEngine = _gameplayEngines.stickyBubbleEngine;
			if (_stickyBubbleEngine != null)
			{
				_stickyBubbleEngine.OnSnapStickyBubbleSignal.AddListener(HandleSnapStickyBubble);
			}
		}

		private void HandleSnapStickyBubble(GridNodeData stickyNode, GridNodeData otherNode)
		{
			_gameplayNoAllocCommands.SnapStickyBubbleCommand.Execute(stickyNode, otherNode);
		}
	}
}
