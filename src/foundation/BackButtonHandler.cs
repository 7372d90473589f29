using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// The (Android) back button goes to the handler pushed last: screens push themselves when
	/// they open and pop themselves when they close.
	/// </summary>
	public class BackButtonHandler
	{
		private static BackButtonHandler _instance;

		private readonly List<IBackButtonHandler> _handlers = new List<IBackButtonHandler>();

		public static BackButtonHandler Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new BackButtonHandler();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Puts handler on top; a handler already pushed moves to the top.
		/// </summary>
		public static void PushBackButtonHandler(IBackButtonHandler handler)
		{
			if (handler == null)
			{
				return;
			}
			List<IBackButtonHandler> handlers = Instance._handlers;
			handlers.Remove(handler);
			handlers.Add(handler);
		}

		/// <summary>
		/// Removes handler wherever it is; popping one that is not pushed does nothing.
		/// </summary>
		public static void PopBackButtonHandler(IBackButtonHandler handler)
		{
			Instance._handlers.Remove(handler);
		}

		/// <summary>
		/// Passes a back button press to the top handler. Handlers whose object was destroyed
		/// without popping themselves are dropped first.
		/// </summary>
		public void HandleBackButtonPressed()
		{
			for (int i = _handlers.Count - 1; i >= 0; i--)
			{
				IBackButtonHandler handler = _handlers[i];
				UnityEngine.Object unityObject = handler as UnityEngine.Object;
				if (!ReferenceEquals(unityObject, null) && unityObject == null)
				{
					_handlers.RemoveAt(i);
					continue;
				}
				handler.OnBackButton();
				return;
			}
		}
	}
}
