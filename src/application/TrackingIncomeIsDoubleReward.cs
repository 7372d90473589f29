namespace fenlevio.application
{
	/// <summary>
	/// The multiplier sent with an income event: 2 when the reward was doubled, 1 otherwise.
	/// </summary>
	public static class TrackingIncomeIsDoubleReward
	{
		public const int NO = 1;
		public const int YES = 2;
	}
}
