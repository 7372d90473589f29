namespace fenlevio.foundation
{
	/// <summary>
	/// Base of all commands. A command is made and injected by CommandFactory.Get for one use;
	/// each subclass declares its own Execute with the parameters and result it needs.
	/// </summary>
	public abstract class BaseCommand
	{
		[Inject] protected CommandFactory _commandFactory;
	}
}
