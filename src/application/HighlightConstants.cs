namespace fenlevio.application
{
	public class HighlightConstants
	{
		/// <summary>
		/// The level nodes are big, so we don't need much scale on top of them.
		/// </summary>
		public static float LEVEL_NODE_SCALE = 1.9f;

		/// <summary>
		/// The building nodes themselves are small, but visually expanded when the player is in
		/// range, so we need to highlight them with a small scale.
		/// </summary>
		public static float BUILDING_SCALE = 1.3f;
	}
}
