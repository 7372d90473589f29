namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// Indicate in which environment the app is started.
	/// </summary>
	public enum Environment
	{
		///<summary>
		/// environement was not set.
		///</summary>
		NotSet = -1,
		/// <summary>
		/// Production release.
		/// </summary>
		Release = 0,

		/// <summary>
		/// Continuous integration build.
		/// </summary>
		CI = 1,

		/// <summary>
		/// Staging build for the QA.
		/// </summary>
		Staging = 2,

		/// <summary>
		/// Playtest builds, prototypes.
		/// </summary>
		Prototype = 3,

		/// <summary>
		/// Playtest builds using a cookieidd environment.
		/// </summary>
		AdHoc = 4,
	}
}
