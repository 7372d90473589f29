/*
 * Describes how the world hub should start: a start kind plus an optional city index, which
 * defaults to -1.
 */
namespace fenlevio.application
{
	public struct WorldHubStartParameter
	{
		public Type type;

		public int cityToFocusOn;

		public WorldHubStartParameter(Type type, int cityToFocusOn = -1)
		{
			this.type = type;

			this.cityToFocusOn = cityToFocusOn;
		}

		public enum Type
		{
			None,
			DidAbortCityLoadBecauseContentMissing,
			ShouldShowWorldHubTutorial,
			ShouldShowSplitCityTutorial,
			GuideToNewCity,
			GuideToCity
		}
	}
}
