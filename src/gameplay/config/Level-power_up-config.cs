/*
 * Declares a colour-reduction type and the force limits for wind zones.
 */
using fenlevio.foundation;
using UnityEngine.UI;
using UnityEngine;

namespace fenlevio.gameplay.config
{
	public enum RepeatedColorsReductionType
	{
		Default,
		Strong
	}

	public static class WindZoneConfigHelper
	{
		public const float MIN_FORCE = 10f;
		public const float MAX_FORCE = 200f;

		public const float WEAK_TO_MEDIUM_THRESHOLD = 40f;
		/// <summary>
		/// Evaluates to 40 + 120 = 160, which lies inside the 10 to 200 force range.
		/// </summary>
		public const float MEDIUM_TO_STRONG_THRESHOLD = WEAK_TO_MEDIUM_THRESHOLD + 120f;
	}
}
