using UnityEngine;

namespace fenlevio.worldhub
{
	/// <summary>
	/// The glow and cloud sprites every city miniature shares; CityMiniatureContainer copies them
	/// into its images.
	/// </summary>
	public class CityMiniatureSharedImages : MonoBehaviour
	{
		public Sprite glow;
		public Sprite cloudCenter;
		public Sprite cloudLeft;
		public Sprite cloudRight;
		public Sprite cloudBottomLeft;
		public Sprite cloudBottomRight;
	}
}
