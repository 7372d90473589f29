namespace fenlevio.city
{
	public static class City
	{
		/// <summary>
		/// Branch numbers of a city map; the main branch is 1.
		/// </summary>
		public enum Branch
		{
			Main = BranchConstants.MAIN_BRANCH
		}
	}
}
