namespace fenlevio.foundation
{
	/// <summary>
	/// Marker for engines: scene components bound on a context under their interface.
	/// </summary>
	public interface IBaseEngine : IInjectable
	{
	}
}
