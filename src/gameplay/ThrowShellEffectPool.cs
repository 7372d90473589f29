using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Pool of thrown-shell effects; all pooling behaviour comes from BehaviourPool.
	/// </summary>
	public class ThrowShellEffectPool : BehaviourPool<ThrowShellEffectBehaviour>
	{
	}
}
