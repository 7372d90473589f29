/*
 * A state starts with an injector and an optional previous state, which defaults to null.
 */
using fenlevio.foundation;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface IState
	{
		void Start(Injector injector, State previousState = null);
	}
}
