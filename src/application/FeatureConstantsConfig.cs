using System;

namespace fenlevio.application
{
	/// <summary>
	/// One feature of the churn prediction model: its summand is coefficient * value + offset.
	/// </summary>
	[Serializable]
	public class FeatureConstantsConfig
	{
		public float coefficient;
		public float offset;

		public float Calculate(float value)
		{
			return coefficient * value + offset;
		}
	}
}
