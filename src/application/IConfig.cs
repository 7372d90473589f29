namespace fenlevio.application
{
	/// <summary>
	/// Marks a balancing config class: ConfigService fills one instance of it from the section of
	/// the balancing JSON named after the class.
	/// </summary>
	public interface IConfig
	{
	}
}
