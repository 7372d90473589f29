/*
 * Base for a state machine in which each state hands control to the next. Start injects
 * dependencies and calls HandleStart. ChangeState replaces the state at the same level, PushState
 * enters a child whose parent is this state, and PopState restarts the parent. Each state ends
 * once through HandleEnd and ignores any later transition.
 */
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	public abstract class State : IState
	{
		void IState.Start(Injector injector, State previousState)
		{
			_injector = injector;
			_injector.Inject(this);
			_hasEnded = false;
			HandleStart(previousState);
		}

		protected abstract void HandleStart(State previousState);

		protected virtual void HandleEnd(State nextState) {}

		protected State()
		{
			
		}
		protected void ChangeState(State state)
		{
			if (_hasEnded) return;

			EndWithNextState(state);

			if(_parent != null) state._parent = _parent;

			MoveToState(state);
		}

		protected void PushState(State nextState)
		{
			if (_hasEnded) return;

			EndWithNextState(nextState);

			nextState._parent = this;

			MoveToState(nextState);
		}

		protected void PopState()
		{
			if (_hasEnded) return;

			if (_parent == null) throw new UnityException("Can not pop a top level state.");

			EndWithNextState(_parent);

			MoveToState(_parent);
		}

		private void MoveToState(IState state)
		{
			string msg = "State transition: " + this + " -> " + state;
			SBDebug.AddBreadcrumb(msg);

			state.Start(_injector, this);
		}
		
		private void EndWithNextState(State nextState)
		{
			if (!_hasEnded)
			{
				_hasEnded = true;

				HandleEnd(nextState);
			}
		}

		private Injector _injector;
		private State _parent;
		private bool _hasEnded;
	}	
}
