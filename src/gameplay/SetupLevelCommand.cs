/*
 * Builds the playable level step by step. It loads the background, pauses game logic, loads the
 * gameplay UI and flying-icon overlay scenes, and adds the extra characters the level needs. It
 * then builds the level from the config and sets up the cannon, companion, score and UI readouts.
 * Each asynchronous step is yielded before the next begins. The GameLogic pause is not lifted
 * here; StartLevelCommand removes it when play begins.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
  public class SetupLevelCommand : BaseAsyncCommand {
    [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
    [Inject] protected AuxEnginesHolder _auxScenesHolder;
    [Inject] protected GameplayUISignals _gameplayUISignals;
    [Inject] protected ICannonEngine _cannonEngine;
    [Inject] protected FeatureFlags _featureFlags;

    public Coroutine ExecuteAsync(GameplayStartParameters gameplayParameters, ILevelConfigByteDeserializer config) {
      return StartCoroutine(Run(gameplayParameters, config));
    }

    private IEnumerator Run(GameplayStartParameters gameplayParameters, ILevelConfigByteDeserializer config) {
      yield return _commandFactory.Get<LoadLevelBackgroundCommand>().ExecuteAsync(gameplayParameters);

      _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

      var loadUICommand = _commandFactory.Get<LoadSceneAdditiveCommand<GameplayUIRoot>>();
      yield return loadUICommand.ExecuteAsync();
      // Configure runs only after the yield, once the scene has loaded and its root exists.
      loadUICommand.LoadedSceneRoot.Configure(gameplayParameters);

      var loadFlyingIconCommand = _commandFactory.Get<LoadSceneAdditiveCommand<FlyingIconOverlayRoot>>();
      yield return loadFlyingIconCommand.ExecuteAsync();
      // The overlay root is stored as its engine interface for other systems to reach.
      _auxScenesHolder.flyingIconOverlayEngine = loadFlyingIconCommand.LoadedSceneRoot;

      // Pigeon house and reactive bouncer characters are loaded only when the config contains
      // those elements.
      if (config.CountElementsOfType<PigeonHouseConfig>() > 0) {
        yield return _commandFactory.Get<SetupPigeonHouseCharacterCommand>().ExecuteAsync();
      }

      if (config.HasReactiveBouncers()) {
        yield return _commandFactory.Get<SetupReactiveBouncerCharacterCommand>().ExecuteAsync();
      }

      // Colors are assigned from the possibly patched resourceRewards before BuildLevelCommand
      // builds the level.
      _commandFactory.Get<AssignColorsToGroupsCommand>().Execute(gameplayParameters.resourceRewards);

      _commandFactory.Get<BuildLevelCommand>().Execute(gameplayParameters, config);

      // The stand is mirrored before the cannon character is set up.
      if (_featureFlags.mirrorCannon) {
        _cannonEngine.MirrorCannonStand();
      }

      yield return _commandFactory.Get<SetupCannonCharacterCommand>().ExecuteAsync();

      yield return _commandFactory
          .Get<SetupCompanionCommand>()
          .ExecuteAsync(
              config.GetLevelConfigProperties().designatedCompanion,
              gameplayParameters.companionId,
              config.GetLevelConfigProperties().companionFillUpSpeedMultiplier
          );

      _commandFactory.Get<SetupScoreCommand>().Execute();

      // The UI readouts are reset and refreshed last, after score and companion setup.
      _gameplayUISignals.toUI.resetCompetitionResource.Dispatch();
      _gameplayNoAllocCommands.UpdateObjectiveUICommand.Execute();
      _gameplayNoAllocCommands.UpdateGatheredResourcesCommand.Execute();
      _gameplayUISignals.toUI.updateLevelNameLabelSignal.Dispatch(gameplayParameters.levelNumberText);
    }
  }
}
