using System;

namespace fenlevio
{
	/// <summary>
	/// Marks a field or property that the Injector fills with the instance bound to its declared
	/// type. Works at any access level and on members declared in base classes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class InjectAttribute : Attribute
	{
	}
}
