/*
 * Base for the pause commands. It maps the pause model's current reason onto the update engine's
 * slow-motion and running states, and onto tweens with the "UpdateIndependentGameplay" id.
 * Subclasses change the reason and then call ApplyCurrentState.
 */
using DG.Tweening;
namespace fenlevio.gameplay
{
	public abstract class UpdatePauseStateCommand : BaseNoAllocCommand
	{
		[Inject] protected IUpdateEngine _updateEngine;
		[Inject] protected PauseModel _pauseModel;
		[Inject] protected FeatureFlags _featureFlags;

		protected void ApplyCurrentState()
		{
			var reason = _pauseModel.CurrentPauseReason;
			// GameLogic, Player, Tutorial and RecievingExtraShots stop updates, ChainReaction only
			// slows them, and any other reason runs at normal speed.
			var isPausedState = reason == PauseReason.GameLogic ||
						   reason == PauseReason.Player ||
						   reason == PauseReason.Tutorial ||
						   reason == PauseReason.RecievingExtraShots;
			var isUpdateIndependentGameplayPausedState = isPausedState;
			var isSlowMoState = reason == PauseReason.ChainReaction;

			_updateEngine.SetSlowMoState(isSlowMoState);
			
			_updateEngine.SetRunningState(!isPausedState);
			
			// Tagged tweens are paused or resumed to match; TweensById returns null when none
			// exist, hence the check.
			var tweens = DOTween.TweensById("UpdateIndependentGameplay");
			if (tweens != null)
			{
				foreach (var tween in tweens)
				{
					if (isUpdateIndependentGameplayPausedState)
					{
						tween.Pause();
					}
					else
					{
						tween.Play();
					}
				}
			}
		}

	}
}
