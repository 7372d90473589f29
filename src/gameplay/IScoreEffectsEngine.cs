/*
 * Contract for showing an earned score, described by a value object nested in ScoreEffectsEngine.
 */
using Alsanor.Foundation;
using fenlevio.application;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	public interface IScoreEffectsEngine : IBaseEngine
	{
		void ShowEarnedScore (ScoreEffectsEngine.EarnedScoreVO earnedScoreVO);
	}
}
