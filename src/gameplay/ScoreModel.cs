/*
 * Tracks chain and combo progress as indices into the scoring config's tables, clamped to the last
 * entry so lookups stay in range; Setup must run before any member reads the config.
 */
namespace fenlevio.gameplay
{
	using application;

	public class ScoreModel : IInjectable
	{
		private ScoringConfig _config;

		private int _chainIndex;
		private int _comboIndex;

		public bool didLastShotCauseExplosions;
		public int score;

		public int ChainIndex { get { return _chainIndex; } }

		public ChainRewards CurrentChainRewards { get { return _config.chainRewards[_chainIndex]; } }

		public int ComboIndex { get { return _comboIndex; } }

		public float CurrentComboMultiplier { get { return _config.comboMultipliers[_comboIndex]; } }

		public int VisualComboCount { get; private set; }

		public FireworkRewards FireworkRewards { get { return _config.fireworkRewards; } }

		public void Setup(ScoringConfig config)
		{
			_config = config;
		}

		public int IncrementChain()
		{
			// Stops at the last reward: with three entries the index never passes 2, and further
			// calls keep returning 2.
			if (_chainIndex < _config.chainRewards.Count - 1)
			{
				_chainIndex++;
			}
			return _chainIndex;
		}

		public void ResetChain()
		{
			_chainIndex = 0;
		}

		public void IncrementComboIndex()
		{
			if (_comboIndex < _config.comboMultipliers.Count - 1)
			{
				_comboIndex++;
			}
		}

		public void IncrementVisualComboCount()
		{
			// This counter stops at 11 whatever the length of the multiplier table.
			if (VisualComboCount < 11)
			{
				VisualComboCount++;
			}
		}

		public void ResetCombo()
		{
			// Resets the multiplier index and the visual count together, so they start over in
			// step.
			_comboIndex = 0;
			VisualComboCount = 0;
		}
	}
}
