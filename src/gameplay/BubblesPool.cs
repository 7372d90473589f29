/*
 * Pool of bubble behaviours; all behaviour comes from BehaviourPool.
 */
namespace fenlevio.gameplay
{
	public class BubblesPool : foundation.BehaviourPool<BubbleBehaviour>
	{
	}
}
