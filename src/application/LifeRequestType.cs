namespace fenlevio.application
{
	/// <summary>
	/// Explicit values because request types are exchanged between users.
	/// </summary>
	public enum LifeRequestType
	{
		None = 0,
		/// <summary>
		/// User A sends life to user B
		/// </summary>
		SendLife = 1,
		/// <summary>
		/// User A sends a request for life to user B
		/// </summary>
		AskForLife = 2,
	}
}
