/*
 * Shows the level objective dialog at level start, unless the level's feature overrides skip it,
 * and keeps game logic paused while it is open. The dialog is started but not awaited at once, so
 * the one-time video-ad power-up tutorial can run on top of it. The routine then waits for the
 * dialog to close and lifts the pause. If the player chose to watch a video ad, it records the
 * view and grants a companion power-up.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
  public class ShowLevelObjectiveDialogCommand : BaseAsyncCommand {
    [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
    [Inject] protected LevelModel _levelModel;
    [Inject] protected UserDataModel _userDataModel;

    public Coroutine ExecuteAsync(ILevelConfigByteDeserializer config) {
      return StartCoroutine(Run(config));
    }

    private IEnumerator Run(ILevelConfigByteDeserializer config) {
      // Returning here happens before the pause is added, so there is nothing to remove.
      var isLevelObjectiveBlocked = _levelModel.levelFeatureOverrides.IsSet(LevelFeatureOverride.SkipObjectiveDialog);
      if (isLevelObjectiveBlocked) {
        yield break;
      }

      var showObjectiveDialog = _commandFactory.Get<ShowModalDialogCommand<GameplayObjectiveDialogRoot, GameplayObjectiveDialogRoot.Result>>();

      _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

      {
        var showVideoAds = _commandFactory.Get<CheckIfCanShowVideoAdsForPowerUpCommand>().Execute(config);

        // Started without yielding, so the tutorial below can highlight the dialog while it is
        // showing.
        var showObjectiveDialogRoutine =
            showObjectiveDialog.ExecuteAsync(root => 
                root.Configure(
                  config.GetLevelConfigProperties(), 
                  showVideoAds
                )
            );

        var didntSeeTutorial = 
          !_userDataModel
            .GetProgress()
            .IsTutorialCompleted(Tutorials.VIDEO_AD_POWERUP_SPAWNING);

        // The tutorial runs only when video ads are offered and it has not been completed yet, and
        // it is marked complete straight after, so it shows once.
        if (showVideoAds) {
          if (didntSeeTutorial) {
            yield return StartCoroutine(VideoAdPowerupSpawnTutorialRoutine());
            _commandFactory.Get<CompleteTutorialCommand>().Execute(Tutorials.VIDEO_AD_POWERUP_SPAWNING);
          }
        }

        yield return showObjectiveDialogRoutine;
      }

      _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);

      // UserAction is read after the dialog routine has finished, so it holds the player's final
      // choice.
      if (showObjectiveDialog.UserAction == GameplayObjectiveDialogRoot.Result.WatchVideoAd) {
        _userDataModel.ModifyInventory(new IncreaseWatchedVideosForPowerUpTransaction());
        yield return _commandFactory.Get<RewardCompanionPowerUpCommand>().ExecuteAsync();
      }
    }

    IEnumerator VideoAdPowerupSpawnTutorialRoutine() {
      var waitForObjectiveDialog = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<GameplayObjectiveDialogRoot>>();
      // Highlighting waits until the dialog has appeared on screen.
      yield return waitForObjectiveDialog.ExecuteAsync();

      var highlightAreaProvider = new RectHighlightAreaProvider(new UnityEngine.Rect());
      var highlightData =
        new HighlightAreaRoot.Data()
          .SetupCharacter(CharacterType.Raccoon, LocaKeys.GAMEPLAY_objective_dialog_watch_ad_tutorial, CharacterSpeechPanelLocation.MiddleTop)
          .SetupHighlightArea(highlightAreaProvider, 1f, HighlightShape.RoundRect);

      yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
    }
  }
}
