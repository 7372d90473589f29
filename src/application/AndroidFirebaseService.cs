using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// Keeps the listeners that want the Firebase push token. Firebase messaging only exists on
	/// Android devices; elsewhere no token ever arrives, so no listener is called.
	/// </summary>
	public class AndroidFirebaseService : IAndroidFirebaseService
	{
		private readonly List<IFirebaseListener> _listeners = new List<IFirebaseListener>();

		public void Init()
		{
			if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
			{
				SBDebug.AddBreadcrumb("Firebase messaging is not available on this platform");
			}
		}

		public void Register(IFirebaseListener listener)
		{
			if (listener == null || _listeners.Contains(listener))
			{
				return;
			}
			_listeners.Add(listener);
		}

		public void Unregister(IFirebaseListener listener)
		{
			_listeners.Remove(listener);
		}
	}
}
