namespace fenlevio.application
{
	using System;

	[Serializable]
	public class LivesConfig : IConfig
	{
		public int livesMax = 5;

		/// <summary>
		/// The maximum for players who bought extended lives.
		/// </summary>
		public int extendedLivesMax;

		/// <summary>
		/// A life is restored every 300 seconds, which is 5 minutes.
		/// </summary>
		public int incrementTimeIntervalSeconds = 300;

		/// <summary>
		/// The count is compared with &gt;=, so lives above livesMax also count as full.
		/// </summary>
		public bool IsFull(ILivesModelReadonly livesModel)
		{
			return livesModel.GetLives() >= livesMax;
		}

		/// <summary>
		/// The lives model parameter is currently ignored; every player gets the same maximum.
		/// </summary>
		public int GetLivesMax(ILivesModelReadonly livesModel)
		{
			return livesMax;
		}
	}
}
