using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Averages the colours added since the last Reset.
	/// </summary>
	public class ColorMixer
	{
		private Color _sum;

		public int ColorCount { get; private set; }

		/// <summary>
		/// The average of the added colours; clear while none were added.
		/// </summary>
		public Color MixedColor
		{
			get { return ColorCount == 0 ? Color.clear : _sum / ColorCount; }
		}

		public void AddColor(Color color)
		{
			_sum += color;
			ColorCount++;
		}

		public void Reset()
		{
			_sum = new Color(0f, 0f, 0f, 0f);
			ColorCount = 0;
		}
	}
}
