/*
 * Runs the end-of-level sequence as a coroutine on the injected runner when the state starts. It
 * first waits for the last shot bubble. If the objective is still incomplete, it also waits for
 * falling items, boosts and powerups, then either celebrates a win or runs the failure sequence.
 * Results are compiled once per pass and passed to rewards, tracking and the results sequence. A
 * failure sequence can restart the whole routine, or return to ShootingState after extra shots are
 * bought.
 */
using System.Collections;
using DG.Tweening;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using Random = System.Random;

namespace fenlevio.gameplay
{
    public class EndState : State
    {
        [Inject]
        protected ICoroutineRunner _coroutineRunner;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected CommandFactory _commandFactory;

        [Inject]
        protected ObjectivesModel _objectivesModel;

        [Inject]
        protected ICannonEngine _cannonEngine;

        [Inject]
        protected ICompanionEngine _companionEngine;

        [Inject]
        protected GameplayUISignals _gameplayUISignals;

        /// <summary>
        /// Set when the losing animations start and cleared when the cheering ones play. It is
        /// instance state, so it carries over when the routine restarts.
        /// </summary>
        private bool _isCharacterFailAnimationActive;

        protected override void HandleStart(State previousState)
        {
            StartEndOfLevelRoutine();
        }

        private void StartEndOfLevelRoutine()
        {
            _coroutineRunner.StartRoutine(EndOfLevelRoutine());
        }

        private IEnumerator EndOfLevelRoutine()
        {
            yield return _commandFactory.Get<WaitForShotBubbleCommand>().ExecuteAsync();

            // IsComplete is read again after these waits instead of being cached. The win check
            // below therefore sees any change that happened during them.
            if (!_objectivesModel.IsComplete)
            {
                yield return _commandFactory.Get<WaitForFallingTimeoutablesCommand>().ExecuteAsync();
                yield return _commandFactory.Get<WaitForBoostsAndPowerupsCommand>().ExecuteAsync();
            }

            if (_objectivesModel.IsComplete)
            {
                _commandFactory.Get<FadeGameplayBackgroundMusicCommand>()
                    .Execute(Sounds.Music.GAMEPLAY_MUSIC_FADE_OUT_VOLUME);
                _gameplayUISignals.toUI.setPauseButtonEnabled.Dispatch(false);
                // The out-of-shots screen may be absent from the scene, hence the null check.
                GameplayOutOfShotsRoot outOfShotsRoot = SceneRoot.GetInstance<GameplayOutOfShotsRoot>();
                if (outOfShotsRoot != null)
                {
                    outOfShotsRoot.Hide();
                }
                yield return _commandFactory.Get<CelebrationCommand>().ExecuteAsync();
            }

            // Compiled after any celebration and before the win/lose split, so both branches and
            // the final results sequence use the same parameters.
            GameplayResultsParameters gameplayResultsParameters = _commandFactory
                .Get<CompileGameplayResultsCommand>().Execute();

            _gameplayNoAllocCommands.UpdateGatheredResourcesCommand.Execute();

            if (_objectivesModel.IsComplete)
            {
                _commandFactory.Get<UnlockZeroMovesAchievementsCommand>().Execute(gameplayResultsParameters);
                _commandFactory.Get<AwardLevelRewardsCommand>().Execute(gameplayResultsParameters);
            }
            else
            {
                // Guarded by the flag, so a restarted pass does not replay the sad sound and
                // animations.
                StartLosingAnimationsForCharacters();
                ObjectiveFailedSequenceCommand objectiveFailedSequence =
                    _commandFactory.Get<ObjectiveFailedSequenceCommand>();
                yield return objectiveFailedSequence.ExecuteAsync(gameplayResultsParameters);
                // A new routine is started and this one ends, so the new pass redoes the waits and
                // recompiles the results.
                if (objectiveFailedSequence.ShouldRestartDueToChanges)
                {
                    StartEndOfLevelRoutine();
                    yield break;
                }
                // Control goes back to shooting, skipping the life, tracking, pause and results
                // steps below.
                if (objectiveFailedSequence.HasPurchasedExtraShots)
                {
                    StartCheeringAnimationsForCharacters();
                    ChangeState(new ShootingState());
                    yield break;
                }
            }

            // Reached on a win, or on a loss where the failure sequence neither restarted nor sold
            // extra shots.
            _commandFactory.Get<ResolveLifeAtRiskCommand>().Execute(_objectivesModel.IsComplete, false);
            _gameplayNoAllocCommands.TrackEndRoundCommand.Execute(gameplayResultsParameters, false);
            // The game-logic pause is added before the results sequence is awaited.
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);
            yield return _commandFactory.Get<ResultsSequenceCommand>().ExecuteAsync(gameplayResultsParameters);
        }

        private void StartLosingAnimationsForCharacters()
        {
            if (!_isCharacterFailAnimationActive)
            {
                var sfxData =
                    new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Voice.RACCOON_SAD, 0.5f, 1f,
                        Sounds.Voice.RACCOON_SAD_VARIATIONS, false);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(sfxData);
                _cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Losing);
                _companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Losing);
                _isCharacterFailAnimationActive = true;
            }
        }

        private void StartCheeringAnimationsForCharacters()
        {
            // Cheers only if the losing animations are currently active. Each character is set to
            // Idle before Cheer is played.
            if (_isCharacterFailAnimationActive)
            {
                var sfxData =
                    new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Voice.RACCOON_CELEBRATION_STRONG, 0.8f, 1f,
                        Sounds.Voice.RACCOON_CELEBRATION_STRONG_VARIATIONS, false);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(sfxData);
                _cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Idle);
                _companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Idle);
                _cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Cheer);
                _companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Cheer);
                _isCharacterFailAnimationActive = false;
            }
        }
    }
}
