using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using fenlevio.foundation;

namespace fenlevio.application
{
  /// <summary>
  /// One Reward configured for the DailyRewardRootSequence panels. Can contain either one
  /// (timed or non-timed) item or a box object.
  /// </summary>
  public class DailyRewardRewardPanel : MonoBehaviour
  {
    public GameObject singleTimedItemPanel;
    public Image rewardIcon;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public TextMeshProUGUI timer;
    public TextMeshProUGUI doubleTimer;
    public ParticleSystem doubleEffect;

    public RewardsPanel boxPanel;

    public GameObject singleNontimedItemPanel;
    public TextMeshProUGUI singleNontimedItemTitle;
    public RewardsDialogItemBehaviour singleNontimedItem;

    private bool _isBox;
    private bool _isTimedReward;

    /// <summary>
    /// Configures this panel with the content of one RewardItemConfig. The configEntry provides
    /// all necessary randomized texts and images.
    /// </summary>
    public void Configure(RewardItemConfig itemConfig, RewardItemDescriptionConfigEntry configEntry)
    {
      // Every field is reset here because the same panel can be configured again as a box, and
      // ShowDouble picks its branch from _isBox and _isTimedReward.
      _isBox = false;
      _isTimedReward = itemConfig.IsTimedReward;
      boxPanel.gameObject.SetActive(false);
      // The doubled timer stays hidden until ShowDouble swaps it in for the normal timer.
      doubleTimer.enabled = false;
      timer.enabled = true;
      if (itemConfig.IsTimedReward)
      {
        singleNontimedItemPanel.SetActive(false);
        singleTimedItemPanel.SetActive(true);
        // Type
        var timedRewardType = itemConfig.GetTimedRewardType();
        title.text = LocalizationHelpers.GetTimedRewardTitle(timedRewardType);
        description.text = LocalizationHelpers.GetTimedRewardDescription(timedRewardType);
        // Timer
        {
          // amount is read as minutes for timed rewards: an amount of 30 gives a 30-minute label
          // and a 60-minute doubled label.
          var timeLeft = System.TimeSpan.FromMinutes(itemConfig.amount);
          var doubleTimeLeft = System.TimeSpan.FromMinutes(itemConfig.amount * 2);
          timer.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
          doubleTimer.text = doubleTimeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
        }
        rewardIcon.sprite = configEntry.timerSprite;
      }
      else
      {
        singleNontimedItemPanel.SetActive(true);
        singleTimedItemPanel.SetActive(false);
        singleNontimedItem.ConfigureWithRewardItemConfig(itemConfig);
        // Cleared first so only wheel-spin rewards show a title; every other non-timed reward
        // leaves it empty.
        singleNontimedItemTitle.text = string.Empty;
        if (itemConfig.GetRewardType() == RewardItemType.AdWheelSpin || itemConfig.GetRewardType() == RewardItemType.CoinWheelSpin)
        {
          singleNontimedItemTitle.text = L.Format(LocaKeys.DAILY_BONUS_wheel_spin_free);
        }
      }
    }

    /// <summary>
    /// Configures this panel without a RewardItemConfig but with a list of RewardItemConfigs for box contents.
    /// Additionally, the random box design is chosen from the configEntry.
    /// </summary>
    public void Configure(System.Collections.Generic.List<RewardItemConfig> boxContents, DailyRewardBoxConfig.BoxType boxType, DailyRewardBoxDescriptionConfigEntry boxDescription)
    {
      _isBox = true;
      _isTimedReward = false;
      singleTimedItemPanel.SetActive(false);
      singleNontimedItemPanel.SetActive(false);
      boxPanel.gameObject.SetActive(true);
      doubleTimer.enabled = false;
      var config = new RewardsPanel.Config()
      {
        closedBoxSprite = boxDescription.closedSprite,
        hasOpenBoxPhase = true,
        titleText = LocalizationHelpers.GetNameForBoxType(boxType),
        openedBoxSprite = boxDescription.openSprite
      };
      boxPanel.Configure(boxContents, config);
    }

    public bool IsBox()
    {
      return _isBox;
    }

    /// <summary>
    /// Returns the full box sequence. This must not be called when IsBox() is false.
    /// </summary>
    public Sequence GetBoxSequence()
    {
      // When the panel is not a box, an empty sequence is returned.
      var seq = TweenFactory.UISequence();
      if (_isBox)
      {
        // Insert places each part at an absolute time in seq, so these are start times and not
        // gaps: the box appears at 0.2 s, opens at 0.7 s and shows its rewards at 1.3 s.
        seq.Insert(0.2f, boxPanel.CreateBoxInSequence());
        seq.Insert(0.7f, boxPanel.CreateOpenBoxSequence());
        seq.Insert(1.3f, boxPanel.CreateShowRewardsSequence());
      }
      return seq;
    }

    /// <summary>
    /// Displays the double effect (and shows the doubled timer for timed rewards).
    /// </summary>
    public void ShowDouble()
    {
      // Boxes hand doubling to boxPanel, and non-timed items use their own effect. Only timed
      // rewards swap the timers, play the particles and play the sound here.
      if (_isBox)
      {
        boxPanel.ShowDouble();
      }
      else if (_isTimedReward)
      {
        doubleEffect.Play();
        doubleTimer.enabled = true;
        timer.enabled = false;
        AudioEngine.Instance.PlaySFX(Sounds.UI.REWARD_HIGHLIGHT);
      }
      else
      {
        singleNontimedItem.ShowDoubleEffect();
      }
    }
  }
}
