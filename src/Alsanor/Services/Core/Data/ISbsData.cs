namespace Alsanor.Services.Core.Data
{
	/// <summary>
	/// String data with format version.
	/// </summary>
	public interface ISbsData
	{
		/// <summary>
		/// Gets or sets the string data.
		/// </summary>
		/// <value>The data.</value>
		string Data { get; set; }

		/// <summary>
		/// Gets or sets the version number of the formatted data.
		/// </summary>
		/// <value>The format version.</value>
		int FormatVersion { get; set; }
	}
}
