using UnityEngine;

namespace fenlevio
{
	/// <summary>
	/// Waits while the particle system (and, when asked, its child systems) is still alive. A
	/// missing or destroyed system does not wait.
	/// </summary>
	public class WaitForParticleSystem : CustomYieldInstruction
	{
		private readonly ParticleSystem _particleSystem;
		private readonly bool _withChildren;

		public WaitForParticleSystem(ParticleSystem particleSystem, bool withChildren = false)
		{
			_particleSystem = particleSystem;
			_withChildren = withChildren;
		}

		/// <summary>
		/// The same wait, for the callers that name the flag includeChildren.
		/// </summary>
		public WaitForParticleSystem(ParticleSystem particleSystem, bool? includeChildren)
			: this(particleSystem, includeChildren ?? false)
		{
		}

		public override bool keepWaiting
		{
			get { return _particleSystem != null && _particleSystem.IsAlive(_withChildren); }
		}
	}
}
