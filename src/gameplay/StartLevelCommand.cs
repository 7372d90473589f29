/*
 * Begins play once the level is built. Level-start triggers, music, round tracking and pause
 * removal run inside a gameplay state change that ends two frames later. It then loads the cannon,
 * starts hiding the loading screen and plays the intro. For early levels, or when a flag forces
 * it, a camera overview runs under performance tracking before the objective dialog. Timed-reward
 * animation and companion achievements follow, then the LateLevelStart triggers fire and a
 * ShootingState becomes the root state.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
  public class StartLevelCommand : BaseAsyncCommand {
    [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
    [Inject] protected Injector _injector;
    [Inject] protected StateModel _stateModel;
    [Inject] protected LevelModel _levelModel;
    [Inject] protected IFrameRateService _frameRateService;
    [Inject] protected FeatureFlags _featureFlags;
    [Inject] protected UserDataModel _userDataModel;
    [Inject] protected ConfigService _configService;
    [Inject] protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;

    public Coroutine ExecuteAsync(ILevelConfigByteDeserializer config) {
      return StartCoroutine(Run(config));
    }

    private IEnumerator Run(ILevelConfigByteDeserializer config) {
      SBDebug.AddBreadcrumb("Gameplay start");
      _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
      _gameplayNoAllocCommands.FireLogicTriggerBlocksCommand.Execute(LogicTriggerType.LevelStart);
      _gameplayNoAllocCommands.PlayGameplayBackgroundMusicCommand.Execute();
      _gameplayNoAllocCommands.TrackStartRoundCommand.Execute();
      // This lifts the GameLogic pause that SetupLevelCommand added.
      _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);

      // Wait two frames for all bubbles to settle. It really takes only two...
      yield return null;
      yield return null;
      _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();

      _gameplayNoAllocCommands.LoadCannonCommand.Execute();
      // Not yielded, so the loading screen hides while the intro steps below run.
      _commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync("Gameplay");

      var skipLevelIntro = false;

      if (!skipLevelIntro) {
        var maxTierPath = _userDataModel.GetProgress().GetMaxTierPath().nodePath;
        var skipAfter = _configService.GetConfig<GeneralConfig>().skipIntroScrollAfterLevel;
        // With skipAfter 10, a furthest path of city 1 level 4 gets the overview, while city 1
        // level 10 or any city 2 path does not, unless the flag forces it.
        if (_featureFlags.alwaysLevelIntroScroll || (maxTierPath.city == 1 && maxTierPath.level < skipAfter)) {
          var trackPerformanceData = PerformanceTrackerData.WithLevel("level_overview", _levelModel.gameplayParameters.tierPath.ToFormattedId());

          var isTierPathValid = _levelModel.gameplayParameters.tierPath.IsValid();
          var trackPerformanceCommand = _commandFactory.Get<TrackPerformanceCommand>().Start(trackPerformanceData, !isTierPathValid);

          // Frame-rate detection covers only the overview and is finished as soon as the overview
          // completes.
          _frameRateService.StartPerformanceDetection(float.MaxValue);

          yield return _commandFactory.Get<ShowLevelOverviewCommand>().ExecuteAsync();

          _frameRateService.FinishPerformanceDetection();
          trackPerformanceCommand.Stop();
        }

        yield return _commandFactory.Get<ShowLevelObjectiveDialogCommand>().ExecuteAsync(config);
      }

      if (_timedRewardsGameplaySnapshotModel.HasAnyActiveReward()) {
        yield return _commandFactory.Get<ShowModalDialogCommand<GameplayTimedRewardsStartupAnimationRoot>>().ExecuteAsync();
      }

      // Companion achievements unlock only for levels that designate a companion.
      if (config.GetLevelConfigProperties().designatedCompanion != PowerUpType.None) {
        _commandFactory.Get<UnlockCompanionAchievementsCommand>().Execute(_levelModel.gameplayParameters.companionId);
      }

      _gameplayNoAllocCommands.FireLogicTriggerBlocksCommand.Execute(LogicTriggerType.LateLevelStart);

      // The shooting state starts last, after every dialog and animation, so the player gets
      // control only once the intro is over.
      _stateModel.rootState = new ShootingState();
      _stateModel.rootState.Start(_injector);
    }
  }
}
