/*
 * Tracks the current context name: any non-empty name counts as valid, and invalidating resets it
 * to null.
 */
namespace fenlevio.application
{
	public class ContextModel : IInjectable
	{
		private string _currentContextName;

		/// <summary>
		/// Only warns when a context is already valid, then overwrites it anyway.
		/// </summary>
		public void HandleContextFinishedLoading(string contextName)
		{
			if (IsCurrentContextValid())
				SBDebug.LogWarning("Current context is already valid", "Context: " + _currentContextName);

			_currentContextName = contextName;
		}

		public void InvalidateCurrentContext()
		{
			_currentContextName = null;
		}

		public bool IsCurrentContextValid()
		{
			return !string.IsNullOrEmpty(_currentContextName);
		}
	}
}
