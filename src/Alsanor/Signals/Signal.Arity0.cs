using System;
using System.Collections.Generic;

namespace Alsanor.Signals{
	/// <summary>
	/// Signal is a class that allows decoupled communication between Objects.
	/// The communication consists of 2 main parts: Signal and Listener.
	/// A Signal can dispatch an arbitrary number of parameters.
	/// </summary>
	public class Signal  {


		// List of listeners
		private Action listener;

		/// <summary>
		/// Fires once and is then dropped. It is kept apart from the persistent listeners.
		/// </summary>
		private Action onceListener;
		/// <summary>
		/// Executes this instance with the specified parameter.
		/// </summary>
		public void Dispatch()
		{
			if (null != listener) {
				listener ();
			}

			// Persistent listeners always run before the once-listeners.
			if(null != onceListener) {
				// The field is cleared before the call, so a once-listener that re-adds itself is
				// kept for the next dispatch and is not run twice now.
				Action localOnceListener = onceListener;
				this.onceListener = null;
				localOnceListener ();
			}
		}
		/// <summary>
		/// Adds the listener.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void AddListener(Action callback)
		{
			AddUnique(ref listener, callback);
		}

		/// <summary>
		/// Adds the listener once.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void AddListenerOnce(Action callback)
		{
			AddUnique (ref onceListener, callback);
		}

		/// <summary>
		/// Skips a callback that is already in the list, so adding the same one twice still calls
		/// it once per dispatch.
		/// </summary>
		private void AddUnique(ref Action listeners, Action callback)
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
			listeners = (Action)Delegate.Combine (listeners, callback);
		}

		/// <summary>
		/// Removes a listener
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void RemoveListener(Action callback)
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
