/*
 * Runs the sequence shown after the player runs out of shots. It plays the out-of-shots banner,
 * then one of three extra-shots sequences, then shows an animation dialog under a pause if extra
 * shots were granted. The outcome is left in two properties for the caller to read once the
 * coroutine returned by ExecuteAsync has finished. ShouldRestartDueToChanges means the objective
 * was completed during the sequence, and HasPurchasedExtraShots means extra shots were granted.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ObjectiveFailedSequenceCommand : BaseAsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected ConfigService _configService;
        [Inject] protected LevelModel _levelModel;

        /// <summary>
        /// Only this command sets it: when the banner or extra-shots sequence reports a restart.
        /// </summary>
        public bool ShouldRestartDueToChanges
        {
            get;
            private set;
        }
        public bool HasPurchasedExtraShots
        {
            get;
            private set;
        }

        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(Run(gameplayResultsParameters));
        }

        protected IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
        {
            OutOfShotsBannerSequenceCommand bannerSequenceCommand = _commandFactory.Get<OutOfShotsBannerSequenceCommand>();
            yield return bannerSequenceCommand.ExecuteAsync();

            // If the objectives completed while the banner was up, the sequence stops before any
            // extra-shots offer is made.
            if (bannerSequenceCommand.ShouldRestartDueToChanges)
            {
                ShouldRestartDueToChanges = true;
                yield break;
            }

            BaseExtraShotsSequenceCommand extraShotsSequenceCommand;
            // The extra-shots tutorial takes precedence over the in-game wheel tutorial, and the
            // regular sequence runs only when neither is due.
            bool shouldShowExtraShotsTutorial = _featureFlags.extraShotsTutorial && !_userDataModel.GetProgress().IsTutorialCompleted(Tutorials.EXTRA_SHOTS);
            if(shouldShowExtraShotsTutorial)
            {
                extraShotsSequenceCommand = _commandFactory.Get<ExtraShotsTutorialSequenceCommand>();    
            }
            else if (IsIngameWheelTutorialDue())
            {
                extraShotsSequenceCommand = _commandFactory.Get<IngameWheelTutorialSequenceCommand>();
            }
            else
            {
                extraShotsSequenceCommand = _commandFactory.Get<ExtraShotsSequenceCommand>(); 
            }

            yield return extraShotsSequenceCommand.ExecuteAsync();

            if (extraShotsSequenceCommand.HasExtraShots)
            {
                // The pause reason is added before the dialog and removed after it, so the game
                // stays paused for as long as the animation is shown.
                _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.RecievingExtraShots);

                IUserInventoryReadonly userInventory = _userDataModel.GetInventory();
                IExtraShotsInventoryReadonly extraShotsInventory = userInventory.GetExtraShotsInventory();

                var extraShotsRemaining = extraShotsInventory.GetExtraShotsPackages();
                // The package animation is used when upselling is enabled or the user still owns
                // at least one extra-shots package; otherwise the plain animation is shown.
                if (_featureFlags.upsellExtraShots || extraShotsRemaining > 0)
                {
                    yield return _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotsPackageAnimationRoot>>().ExecuteAsync((root) => 
                    { 
                        root.Configure(extraShotsSequenceCommand.ExtraShotsPackage, extraShotsInventory); 
                    });
                }
                else
                {
                    yield return _commandFactory.Get<ShowModalDialogCommand<GameplayExtraShotsAnimationRoot>>().ExecuteAsync((root) => 
                    { 
                        root.Configure(extraShotsSequenceCommand.ExtraShotsPackage); 
                    });
                }

                _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.RecievingExtraShots);
            }

            // Checked before HasExtraShots: when both hold, only ShouldRestartDueToChanges is set,
            // although the animation above has already played.
            if (extraShotsSequenceCommand.ShouldRestartDueToObjectiveComplete)
            {
                ShouldRestartDueToChanges = true;
                yield break;
            }

            if (extraShotsSequenceCommand.HasExtraShots)
            {
                HasPurchasedExtraShots = true;
                yield break;
            }
        }

        /// <summary>
        /// The in-game wheel is introduced once, on a loss from its unlock level of the first city
        /// onwards.
        /// </summary>
        private bool IsIngameWheelTutorialDue()
        {
            var nodePath = _levelModel.gameplayParameters.tierPath.nodePath;
            // Needs a valid node path. With an unlock level of 10 in city 1, level 9 returns false
            // and level 10 true, while any level in city 2 or later is unlocked.
            bool isUnlocked = nodePath.IsValid() && (nodePath.city > 1 || nodePath.level >= _configService.GetConfig<IngameWheelConfig>().unlockLevel);
            return isUnlocked && !_userDataModel.GetProgress().IsTutorialCompleted(Tutorials.INGAME_WHEEL);
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method unless SPIRIT_BUBBLES_CI is
        /// defined.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        protected void CI_CheckIfIgnoringExtraShotsTutorial()
        {
            if (DebugOptions.Instance.tutorialsToIgnore.Contains(Tutorials.EXTRA_SHOTS))
            {
               _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.EXTRA_SHOTS);
            }
        }
    }
}
