/*
 * Decides whether leaving a gameplay level needs the player's confirmation and stores the answer
 * in IsConfirmed. ExecuteAsync picks the start parameters and starts Run, which pauses gameplay,
 * works out what quitting would forfeit, and then shows the survival dialog, the general loss
 * dialog or no dialog. The pause is lifted after the dialog step ends. The dialog's dismiss
 * handler writes IsConfirmed; when nothing is at risk, Run sets it to true directly.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay {
  public class ConfirmGameplayQuitCommand : BaseAsyncCommand {
    [Inject]
    protected LevelModel
    _levelModel;
    [Inject]
    protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;
    [Inject]
    protected PowerUpsModel _powerUpsModel;
    [Inject]
    protected IDateTimeService _dateTimeService;
    [Inject]
    protected GameplayNoAllocCommands _gameplayNoAllocCommands;
    [Inject]
    protected IResourceDescriptionConfig _resourceDescriptionConfig;
    [Inject]
    protected UserDataModel _userDataModel;
    [Inject]
    protected FeatureFlags _featureFlags;

    /// <summary>
    /// Set by ExecuteAsync before Run starts, because every risk helper and the survival header
    /// read it.
    /// </summary>
    GameplayStartParameters _gameplayStartParameters;

    public bool IsConfirmed { get; private set; }

    public Coroutine ExecuteAsync(GameplayStartParameters overrideGameplayStartParameters = null) {
      // Passed-in parameters take precedence; otherwise the level model's current parameters are
      // used.
      _gameplayStartParameters = overrideGameplayStartParameters ?? _levelModel.gameplayParameters;
      return StartCoroutine(Run());
    }

    IEnumerator Run() {
      // Pauses with the GameLogic reason; the matching removal at the end of Run uses the same
      // reason.
      _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

      // All four risk values are computed before the branch, even when the survival dialog ends up
      // being shown.
      bool isRiskingCoffeeRush = _featureFlags.coffeeRush && _userDataModel.GetProgress().GetCoffeeRushProgress().IsCoffeRushAtRisk();
      int riskedCompetitionResourceAmount = GetRiskedCompetitionResourceAmount();
      int riskedDoubleCoins = GetRiskedDoubleCoinsAmount();
      ResourceCollection riskedDoubleResources = GetRiskedDoubleResources();

      // Survival levels are checked first, so they always ask for confirmation whatever else is at
      // risk.
      if (ShouldConfirmSurvival()) {
        yield return ShowConfirmationDialogRoutine<GameplayConfirmQuitSurvivalLevelDialogRoot>(ConfigureSurvivalDialog);
      } else if (isRiskingCoffeeRush || riskedCompetitionResourceAmount > 0 || riskedDoubleCoins > 0 || !riskedDoubleResources.IsEmpty()) {
        yield return ShowConfirmationDialogRoutine<GameplayConfirmQuitDialogRoot>(
          (GameplayConfirmQuitDialogRoot root) => {
            root.Configure(isRiskingCoffeeRush, riskedCompetitionResourceAmount, riskedDoubleCoins, riskedDoubleResources);
          }
        );
      } else {
        // Nothing would be lost, so the quit counts as confirmed without showing a dialog.
        IsConfirmed = true;
      }

      _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
    }

    object ShowConfirmationDialogRoutine<TDialogRoot>(System.Action<TDialogRoot> configureCallback) where TDialogRoot : ModalSceneRoot<DefaultModalUserAction> {
      var command = _commandFactory.Get<ShowModalDialogCommand<TDialogRoot>>();
      return command.ExecuteAsync(configureCallback, HandleDialogDismiss);
    }

    /// <summary>
    /// Only Ok confirms; any other user action sets IsConfirmed to false.
    /// </summary>
    void HandleDialogDismiss(ModalSceneRoot<DefaultModalUserAction> root) => IsConfirmed = root.userAction == DefaultModalUserAction.Ok;

    bool ShouldConfirmSurvival() {
      return _gameplayStartParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Survival);
    }

    int GetRiskedCompetitionResourceAmount() {
      int riskingAmount = 0;
      // Counts only while the competition event is active at the current server time; otherwise
      // nothing is at risk.
      if (_gameplayStartParameters.IsPartOfActiveTimedEventType(TimedEventConstants.Type.Competition, _dateTimeService.Now(DateTimeType.Server))) {
        var competitionParam = (CompetitionTimedEvent)_gameplayStartParameters.timedEvent;
        TierPath tierPath = _levelModel.gameplayParameters.tierPath;
        var pointMultipler = _commandFactory.Get<GetCompetitionTierMultiplierCommand>().Execute(competitionParam, tierPath);
        // For example, 3 used power-ups with a tier multiplier of 2 put 6 points at risk.
        riskingAmount = _powerUpsModel.numberOfUsedPowerUps * pointMultipler;
      }
      return riskingAmount;
    }

    int GetRiskedDoubleCoinsAmount() {
      // Stays 0 unless coin rewards exist, are positive, and a double-coins reward is active.
      int riskingAmount = 0;
      // 1. potentialOneTimeRewards
      // 2. Double coins reward is active
      if (_gameplayStartParameters.potentialOneTimeRewards != null &&
        _gameplayStartParameters.potentialOneTimeRewards.coins > 0 &&
        _timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleCoins)) {
        // The doubled amount is reported, so 50 potential coins show as 100 at risk.
        riskingAmount = _gameplayStartParameters.potentialOneTimeRewards.coins * 2;
      }
      return riskingAmount;
    }

    ResourceCollection GetRiskedDoubleResources() {
      var riskedAmount = new ResourceCollection();
      if (_timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleResources)) {

        ResourceCollection gainedResources = _gameplayNoAllocCommands.CalculateGatheredResourcesCommand.Execute(false);
        if (!gainedResources.IsEmpty()) {
          // Adding the gathered collection twice reports the doubled total, so 10 gathered units
          // show as 20 at risk.
          riskedAmount.AddResourceCollection(gainedResources);
          riskedAmount.AddResourceCollection(gainedResources);
        }
      }

      return riskedAmount;
    }

    void ConfigureSurvivalDialog(GameplayConfirmQuitSurvivalLevelDialogRoot root) {
      // The level's "x of y" label is formatted first and then placed into the header text.
      string header = L.Format(LocaKeys.GAMEPLAY_pause_dialog_level_header,
        L.Format(LocaKeys.GENERAL_x_of_y_label, _gameplayStartParameters.levelNumberText, _gameplayStartParameters.maxLevelNumberText)
      );
      root.Configure(header);
    }
  }
}
