using System;
using System.Collections.Generic;

namespace Alsanor.Signals{
	/// <summary>
	/// Signal is a class that allows decoupled communication between Objects.
	/// The communication consists of 2 main parts: Signal and Listener.
	/// A Signal can dispatch an arbitrary number of parameters.
	/// </summary>
	public class Signal<T0>  {


		// List of listeners
		private Action<T0> listener;

		/// <summary>
		/// Fires once and is then dropped. It is kept apart from the persistent listeners.
		/// </summary>
		private Action<T0> onceListener;
		/// <summary>
		/// Executes this instance with the specified parameter.
		/// </summary>
		public void Dispatch(T0 value0)
		{
			if (null != listener) {
				listener (value0);
			}

			// Persistent listeners always run before the once-listeners.
			if(null != onceListener) {
				// The field is cleared before the call, so a once-listener that re-adds itself is
				// kept for the next dispatch and is not run twice now.
				Action<T0> localOnceListener = onceListener;
				this.onceListener = null;
				localOnceListener (value0);
			}
		}
		/// <summary>
		/// Adds the listener.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void AddListener(Action<T0> callback)
		{
			AddUnique(ref listener, callback);
		}

		/// <summary>
		/// Adds the listener once.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void AddListenerOnce(Action<T0> callback)
		{
			AddUnique (ref onceListener, callback);
		}

		/// <summary>
		/// Skips a callback that is already in the list, so adding the same one twice still calls
		/// it once per dispatch.
		/// </summary>
		private void AddUnique(ref Action<T0> listeners, Action<T0> callback)
		{
			if (null != listeners) {
				var invocationList = listeners.GetInvocationList ();
				if (null != invocationList) {
					for (int i = 0; i < invocationList.Length; i++) {
						Delegate d = invocationList [i];
						if (d == callback) {
							return;
						}
					}
				}
			}
			listeners = (Action<T0>)Delegate.Combine (listeners, callback);
		}

		/// <summary>
		/// Removes a listener
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void RemoveListener(Action<T0> callback)
		{
			// Removes the callback from both lists, however it was added.
			listener -= callback;
			onceListener -= callback;
		}

		/// <summary>
		/// Removes all listeners
		/// </summary>
		public void RemoveAllListeners()
		{
			this.listener = null;
			this.onceListener = null;
		}
		/// <summary>
		/// Has the listener already registered?
		/// </summary>
		/// <returns><c>true</c>, if listener was registered, <c>false</c> otherwise.</returns>
		public bool HasListener()
		{
			return null != listener || null != onceListener;
		}
	}
}
