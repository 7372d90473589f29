namespace fenlevio
{
	/// <summary>
	/// Marker for objects that are bound on an Injector and receive [Inject] members.
	/// </summary>
	public interface IInjectable
	{
	}
}

namespace Alsanor.Utils
{
	/// <summary>
	/// The same marker under the SDK's name, for the classes that still name it so.
	/// </summary>
	public interface IInjectable : fenlevio.IInjectable
	{
	}
}
