using UnityEngine;

namespace fenlevio.city
{
	/// <summary>
	/// Yield instruction that waits while the legacy Animation component plays its clip.
	/// </summary>
	public class WaitForAnimation : CustomYieldInstruction
	{
		private readonly Animation _animation;

		public WaitForAnimation(Animation animation)
		{
			_animation = animation;
		}

		public override bool keepWaiting
		{
			get { return _animation != null && _animation.isPlaying; }
		}
	}
}
