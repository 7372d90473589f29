/*
 * Plays the level-won celebration. It snapshots the cannon state, switches both characters to
 * their winning animations, plays the objective-complete, fireworks and celebration voice sounds,
 * and freezes level scrolling. It then waits for the objective-complete animation. The coroutine
 * finishes no sooner than two real-time seconds after it started, so a caller that yields on it
 * always gets at least that long a ceremony.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class CelebrationCommand : AsyncCommand
    {
        [Inject]
        protected CannonModel _cannonModel;

        [Inject]
        protected ICannonEngine _cannonEngine;

        [Inject]
        protected ICompanionEngine _companionEngine;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        private const float MINIMUM_CEREMONIAL_TIME = 2f;

        protected override IEnumerator Run()
        {
            float timeStarted = Time.realtimeSinceStartup;
            _cannonModel.SnapshotStateBeforeFireworks();
            _cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Winning);
            _companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Winning);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.OBJECTIVE_COMPLETE, true);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.FIREWORKS, true);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Voice.RACCOON_CELEBRATION_LEVEL_WON, true);
            _gameplayNoAllocCommands.DisableScrollingEngineOnVictoryCommand.Execute();
            yield return _commandFactory.Get<ShowObjectiveCompleteAnimationCommand>().ExecuteAsync();
            // Real time is used, so Time.timeScale does not affect the wait. If the animation took
            // 1.2s, this loop yields frames for about 0.8s more; if it took 3s, the loop exits at
            // once.
            while (Time.realtimeSinceStartup < timeStarted + MINIMUM_CEREMONIAL_TIME)
            {
                yield return null;
            }
        }
    }
}
