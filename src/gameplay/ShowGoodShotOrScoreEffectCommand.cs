/*
 * Flushes the effects queued during a shot. Queued good-shot effects take precedence. Score popups
 * appear only when none were queued and the level does not suppress score display. Both queues are
 * cleared either way, so score entries passed over because of a good shot are dropped, not
 * deferred.
 */
namespace fenlevio.gameplay
{
	public class ShowGoodShotOrScoreEffectCommand : BaseNoAllocCommand
	{
		[Inject]
		protected GoodShotsEffectsModel _goodShotsEffectsModel;
		
		[Inject]
		protected IGoodShotsEffectsEngine _goodShotsEffectsEngine;
		
		[Inject]
		protected IScoreEffectsEngine _scoreEffectsEngine;
		
		[Inject]
		protected LevelModel _levelModel;
		
		public void Execute()
		{
			if (_goodShotsEffectsModel.goodShotsEffects.Count > 0)
			{
				for (int i = 0; i < _goodShotsEffectsModel.goodShotsEffects.Count; i++)
				{
					GoodShotsEffectsEngine.GoodShotsEffectVO goodShotsEffectVO = _goodShotsEffectsModel.goodShotsEffects[i];
					_goodShotsEffectsEngine.ShowGoodShotsEffect(goodShotsEffectVO);
				}
			}
			else
			{
				if (!_levelModel.gameplayParameters.suppressScoreDisplay)
				{
					for (int i = 0; i < _goodShotsEffectsModel.scoreEffects.Count; i++)
					{
						ScoreEffectsEngine.EarnedScoreVO earnedScoreVO = _goodShotsEffectsModel.scoreEffects[i];
						_scoreEffectsEngine.ShowEarnedScore(earnedScoreVO);
					}	
				}
			}

			_goodShotsEffectsModel.goodShotsEffects.Clear();
			_goodShotsEffectsModel.scoreEffects.Clear();
		}
	}
}
