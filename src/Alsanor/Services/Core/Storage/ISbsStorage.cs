using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// Provides a storage for strings.
	/// </summary>
	public interface ISbsStorage
	{
		/// <summary>
		/// Loads the data for the given storage name.
		/// </summary>
		/// <remarks>
		/// Do not do any assumptions about the returned format, as it may not
		/// be available as UTF-8 string!
		/// </remarks>
		/// <returns>The load string.</returns>
		/// <param name="name">Name.</param>
		SbsRichData Load(string name);

		/// <summary>
		/// Saves the given string for the given storage name and
		/// attaches a format version number for later retrieval.
		/// </summary>
		/// <remarks>
		/// Do not do any assumptions about the supported format for the
		/// string!
		/// </remarks>
		/// <param name="name">Name.</param>
		/// <param name="contents">Contents.</param>
		/// <param name="format_version">Format version.</param>
		void Save(string name, string contents, int format_version);

		/// <summary>
		/// Save the given <see cref="SbsRichData"/> for the given storage name.
		/// </summary>
		/// <param name="name">The storage name.</param>
		/// <param name="data">Rich Data.</param>
		void Save(string name, SbsRichData data);

		/// <summary>
		/// Deletes the data for the given storage name.
		/// </summary>
		/// <param name="name">Name.</param>
		void Delete(string name);

		/// <summary>
		/// Checks for the existence of data for the given storage name.
		/// </summary>
		/// <returns><c>true</c>, if exists, <c>false</c> otherwise.</returns>
		/// <param name="name">Name.</param>
		bool Exists(string name);
	}
}
