namespace fenlevio.foundation
{
	/// <summary>
	/// The ContextView of a scene whose context is a child of another. The code that loads the
	/// scene calls HandleAwake with the parent context; the subclass builds, binds and starts its
	/// context in OnAwake.
	/// </summary>
	public abstract class ChildContextBootstrap : ContextView
	{
		protected Context context;

		public void HandleAwake(Context parent)
		{
			OnAwake(parent);
		}

		protected abstract void OnAwake(Context parent);
	}
}
