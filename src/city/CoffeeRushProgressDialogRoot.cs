/*
 * Coffee rush progress dialog. It shows one panel per tier, a progress bar of beaten levels with
 * tier milestones, and a countdown to the rush end. Configure stores the config, lays out the
 * panels and the bar, and starts the countdown. Update ticks the timer and dismisses with Cancel
 * when time runs out. The open sequence can animate levels beaten since the player last looked.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
  public class CoffeeRushProgressDialogRoot : AnimatedModalSceneRoot<CoffeeRushProgressDialogRoot.Result> {
    public enum Result {
      Cancel,
      ShowMe
    }

    public struct Config {
      public DateTime coffeeRushEndTime;
      public CoffeeRushConfig.Tier currentTier;
      public RewardItemType[][] coffeeRushBonuses;
      public int beatenLevels;
      public int levelsSeen;
      public Dictionary<CoffeeRushConfig.Tier, int> levelsRequiredForCoffeeTier;
    }

    const float OPEN_SEQUENCE_INIT_DELAY = 0.3f;
    const float OPEN_SEQUENCE_FILLUP_DURATION = 1.5f;

    [Inject] protected CommandFactory _commandFactory;
    [Inject] protected IDateTimeService _dateTimeService;

    public Button closeButton;
    public Button showMeButton;
    public Button infoButton;
    public TextMeshProUGUI timerLabel;
    public CoffeeRushTierEntryPanel[] coffeeRushTierEntryPanels;

    [Header("Progress bar")]
    public CoffeeRushProgressBarMilestone[] milestones;
    public float milestonePositionTier1;
    public float milestonePositionTier3;
    public Image progressBar;

    bool _isCountingDown;
    Config _currentConfig;

    public override void OnPostConstruct() {
      closeButton.AddClickListener(HandleCloseButtonClicked);
      showMeButton.AddClickListener(HandleShowMeButtonClicked);
      infoButton.AddClickListener(HandleInfoButtonClicked);
    }

    public void Configure(Config config) {
      _currentConfig = config;

      ConfigureTierEntryPanels();
      ConfigureProgressBar();
      _isCountingDown = true;
    }

    void ConfigureTierEntryPanels() {
      var currentTier = (int)_currentConfig.currentTier;
      for (int i = 0; i < coffeeRushTierEntryPanels.Length; i++) {
        var tier = (CoffeeRushConfig.Tier)i;
        // Panels below the current tier are Used, the current one is Active and later ones are
        // Default. For example, current tier 1 with three panels gives Used, Active, Default.
        // coffeeRushBonuses needs an entry for every panel index.
        var state = i >= currentTier ? (i == currentTier ? CoffeeRushTierEntryPanel.State.Active : CoffeeRushTierEntryPanel.State.Default) : CoffeeRushTierEntryPanel.State.Used;
        var rewards = _currentConfig.coffeeRushBonuses[i];
        var panelConfig = new CoffeeRushTierEntryPanel.Config() {
          tier = tier,
          state = state,
          rewards = rewards
        };
        coffeeRushTierEntryPanels[i].Configure(panelConfig); 
      }
    }

    void ConfigureProgressBar() {
      for (var i = 0; i < milestones.Length; i++) {
        var currentTier = (int)_currentConfig.currentTier;
        var isActive = i <= currentTier;
        var levelsRequired = 0;
        // A tier missing from the dictionary leaves levelsRequired at 0, which hides that
        // milestone's label.
        _currentConfig.levelsRequiredForCoffeeTier.TryGetValue((CoffeeRushConfig.Tier)i, out levelsRequired);
        milestones[i].Configure(isActive, levelsRequired);
      }

      var levels = _currentConfig.beatenLevels;
      SetProgressBar(levels);
    }

    /// <summary>
    /// Maps a level count onto the bar between the tier 1 and tier 3 milestone positions, then
    /// moves the second milestone to where the tier 2 requirement falls. Tier2 and Tier3 must both
    /// be dictionary keys. For example, positions 0.1 and 0.9 with a Tier3 requirement of 20 and 10
    /// levels give t 0.5 and fill 0.5. Mathf.Lerp clamps t at 1, so the check below fills the whole
    /// bar for counts above 20.
    /// </summary>
    void SetProgressBar(int levels) {
      var maxLevelsForAllTiers = _currentConfig.levelsRequiredForCoffeeTier[CoffeeRushConfig.Tier.Tier3];
      var t = (float)levels / (float)maxLevelsForAllTiers;
      var fillAmount = Mathf.Lerp(milestonePositionTier1, milestonePositionTier3, t);
      if (levels > maxLevelsForAllTiers) {
        fillAmount = 1;
      }
      progressBar.fillAmount = fillAmount;
      Vector3[] corners = new Vector3[4];
      progressBar.rectTransform.GetWorldCorners(corners);
      
      var levelsRequired = _currentConfig.levelsRequiredForCoffeeTier[CoffeeRushConfig.Tier.Tier2];
      var tTier2 = (float)levelsRequired / (float)maxLevelsForAllTiers;
      var xPositionFill = Mathf.Lerp(milestonePositionTier1, milestonePositionTier3, tTier2);
      // corners[0] and corners[3] are the bar's bottom-left and bottom-right world corners. The
      // fill fraction therefore becomes a world x position, and only the milestone's x changes.
      var xPositionWorld = Mathf.Lerp(corners[0].x, corners[3].x, xPositionFill);
      
      var milestone = milestones[1];
      var originalPosition = milestone.transform.position;
      milestone.transform.position = new Vector3(xPositionWorld, originalPosition.y, originalPosition.z);
    }
    
    protected void Update() {
      if (_isCountingDown) {
        var now = _dateTimeService.Now(DateTimeType.Monotonic);
        var timeLeft = _currentConfig.coffeeRushEndTime - now;
        timerLabel.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
        // Once the end time has passed, the label is pinned to zero and counting stops. The dialog
        // then dismisses itself with Cancel.
        if (timeLeft.TotalMilliseconds < 0) {
          timerLabel.text = TimeSpan.Zero.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
          _isCountingDown = false;
          Dismiss(Result.Cancel);
        }
      }
    }

    protected override Sequence CreateOpenSequence() {
      var sequence = base.CreateOpenSequence();
      // Runs only when beaten levels are unseen and the seen count is below the tier 3
      // requirement. The bar is set back to levelsSeen, then tweened to the fill that Configure
      // computed. For example, 4 seen and 7 beaten animates from the 4-level fill to the 7-level
      // fill over 1.5 s, after a 0.3 s delay.
      if (_currentConfig.levelsSeen < _currentConfig.beatenLevels && _currentConfig.levelsSeen < _currentConfig.levelsRequiredForCoffeeTier[CoffeeRushConfig.Tier.Tier3]) {
        var previousFillAmount = progressBar.fillAmount;
        SetProgressBar(_currentConfig.levelsSeen);
        sequence.Insert(OPEN_SEQUENCE_INIT_DELAY, DOTween.To(() => progressBar.fillAmount, (float a) => progressBar.fillAmount = a, previousFillAmount, OPEN_SEQUENCE_FILLUP_DURATION));
      }
      return sequence;
    }

    void HandleInfoButtonClicked() {
      _commandFactory.Get<ShowCoffeeRushInfoDialogCommand>().ExecuteAsync();
    }

    void HandleShowMeButtonClicked() {
      Dismiss(Result.ShowMe);
    }

    void HandleCloseButtonClicked() {
      Dismiss(Result.Cancel);
    }

    /// <summary>
    /// The back button closes the dialog as Cancel and reports the press as handled.
    /// </summary>
    protected override bool HandleBackButton() {
      Dismiss(Result.Cancel);
      return true;
    }
  }
}
