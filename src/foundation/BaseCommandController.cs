namespace fenlevio.foundation
{
	/// <summary>
	/// A controller that runs commands.
	/// </summary>
	public abstract class BaseCommandController : BaseController
	{
		[Inject] protected CommandFactory _commandFactory;

		protected T GetCommand<T>()
		{
			return _commandFactory.Get<T>();
		}
	}
}
