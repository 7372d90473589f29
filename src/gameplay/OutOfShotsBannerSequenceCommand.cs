/*
 * Shows the out-of-shots banner, loading its scene additively if it is not already present. It
 * keeps the banner up until 1.2 seconds of unscaled time have passed or the objectives become
 * complete, then hides it and unsubscribes both handlers. ShouldRestartDueToChanges tells the
 * caller which of the two ended the wait.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class OutOfShotsBannerSequenceCommand : AsyncCommand
    {
        [Inject] protected GameplaySignals _gameplaySignals;
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected IUpdateEngine _updateEngine;
        private const float BANNER_DISPLAY_TIME = 1.2f;
        /// <summary>
        /// Elapsed seconds added up from the unscaled update signal since Run subscribed.
        /// </summary>
        private float _bannerDisplayTimeCountdown;
        private bool _bannerShouldHide;

        public bool ShouldRestartDueToChanges
        {
            get;
            private set;
        }

        protected override IEnumerator Run()
        {
            // Both listeners are attached before the scene load, so load time already counts. If
            // loading takes 2 seconds, the wait loop exits at once and the banner is hidden right
            // after Show.
            _gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChanged);
            _updateEngine.UnscaledUpdateSignal.AddListener(HandleUnscaledUpdate);

            GameplayOutOfShotsRoot outOfShotsRoot = SceneRoot.GetInstance<GameplayOutOfShotsRoot>();
            if (!outOfShotsRoot)
            {
                LoadSceneAdditiveCommand<GameplayOutOfShotsRoot> command = _commandFactory.Get<LoadSceneAdditiveCommand<GameplayOutOfShotsRoot>>();
                yield return command.ExecuteAsync();
                outOfShotsRoot = command.LoadedSceneRoot;
            }

            outOfShotsRoot.Show();

            // Polls once per frame; either the timer or a completed objective ends the wait.
            while(!_bannerShouldHide && !ShouldRestartDueToChanges)
            {
                yield return null;
            }

            yield return outOfShotsRoot.Hide();

            _gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChanged);
            _updateEngine.UnscaledUpdateSignal.RemoveListener(HandleUnscaledUpdate);
        }

        private void HandleObjectiveStateChanged()
        {
            // Ignores changes that leave the objectives incomplete.
            if (_objectivesModel.IsComplete)
            {
                ShouldRestartDueToChanges = true;
            }
        }

        private void HandleUnscaledUpdate(float dt)
        {
            _bannerDisplayTimeCountdown += dt;
            // Strictly greater: the banner hides on the first update after the total passes 1.2,
            // for example with dt 0.5 after the third update, at 1.5.
            if (!_bannerShouldHide && _bannerDisplayTimeCountdown > BANNER_DISPLAY_TIME)
            {
                _bannerShouldHide = true;
            }
        }
    }
}
