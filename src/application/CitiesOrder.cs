namespace fenlevio.application
{
	/// <summary>
	/// The cities in world order; the values are the city numbers of tier paths (the first city
	/// is 1).
	/// </summary>
	public static class CitiesOrder
	{
		public enum City
		{
			FOREST_GREEN_HILLS = 1
		}
	}
}
