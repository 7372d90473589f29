using System;

namespace fenlevio.foundation
{
	/// <summary>
	/// Makes commands: every call creates a fresh instance and injects it from the context's
	/// injector, so callers may read results off the instance they got.
	/// </summary>
	public class CommandFactory : IInjectable
	{
		private readonly Injector _injector;

		public CommandFactory(Injector injector)
		{
			_injector = injector;
		}

		public T Get<T>()
		{
			return (T)Get(typeof(T));
		}

		public object Get(Type commandType)
		{
			object command = Activator.CreateInstance(commandType, true);
			_injector.Inject(command);
			return command;
		}
	}
}
