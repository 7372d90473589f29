/*
 * Removes a golem from the model and has the engine destroy it with the given delay and fire flag,
 * then clears the grid node's link to it.
 */
namespace fenlevio.gameplay
{
	public class DestroyGolemBubbleCommand : BaseNoAllocCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;
		
		[Inject]
		protected GolemBubbleModel _golemBubbleModel;
		
		public void Execute(GolemBubbleData golem, float animationDelay, bool isCausedByFire)
		{
			_golemBubbleModel.golems.Remove(golem);
			_gameplayEngines.golemBubbleEngine.Destroy(golem, animationDelay, isCausedByFire);
			golem.gridNode.golemData = null;
		}
	}
}
