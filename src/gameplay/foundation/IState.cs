using Activatable;
using foundation;
using gameplay;
using strange.extensions.injector.api;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay.foundation
{
	public interface IState
	{
		/// <summary>
		/// previousState defaults to null for the first state.
		/// </summary>
		void Start(Injector injector, State previousState = null);
	}
}
