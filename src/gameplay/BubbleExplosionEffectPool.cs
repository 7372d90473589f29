namespace fenlevio.gameplay
{
	/// <summary>
	/// Pools explosion effect behaviours; all pooling logic comes from the base pool.
	/// </summary>
	public class BubbleExplosionEffectPool : foundation.BehaviourPool<BubbleExplosionEffectBehaviour>
	{
	}
}
