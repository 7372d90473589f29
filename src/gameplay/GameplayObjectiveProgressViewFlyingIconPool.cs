/*
 * Pool type for flying objective icons; all of its behaviour comes from BehaviourPool.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayObjectiveProgressViewFlyingIconPool
		: BehaviourPool<GameplayObjectiveProgressViewFlyingIconBehaviour>
	{
	}
}
