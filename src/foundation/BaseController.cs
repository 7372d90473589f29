namespace fenlevio.foundation
{
	/// <summary>
	/// Lives as long as its context: injected when the context starts, then OnPostConstruct
	/// (add listeners here); OnDeconstruct when the context is torn down (remove them here).
	/// </summary>
	public abstract class BaseController
	{
		internal void PostConstruct()
		{
			OnPostConstruct();
		}

		internal void Deconstruct()
		{
			OnDeconstruct();
		}

		protected virtual void OnPostConstruct()
		{
		}

		protected virtual void OnDeconstruct()
		{
		}
	}
}
