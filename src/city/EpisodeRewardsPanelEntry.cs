/*
 * Shows one tier row in the rewards panel. Configure switches panels, labels and icons to match
 * the row's State and rewards. CreateAnimation returns an entrance sequence for the row's visuals,
 * and StartParticles and StopParticles drive its optional particle system. Hide turns the row off,
 * and Configure turns it back on.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
  public class EpisodeRewardsPanelEntry : MonoBehaviour
  {
    public TextMeshProUGUI coinsLabel;
    public Image builderIcon;
    public Image dailyChallengeItemIcon;
    public GameObject completedTierPanel;
    public GameObject playThisTierPanel;
    public GameObject lockedTierPanel;
    public TextMeshProUGUI completedTierName;
    public TextMeshProUGUI normalTierName;

    [Header("Animation")]
    public CanvasGroup lockedTierCanvasGroup;
    public CanvasGroup currentTierCanvasGroup;
    public CanvasGroup completedTierCanvasGroup;
    public ParticleSystem currentTierParticleSystem;

    public void Configure(Data data)
    {
      // Turns the row back on after an earlier Hide.
      gameObject.SetActive(true);

      // Both beaten states use the completed look. The only difference is CurrentBeaten, which can
      // still show the daily challenge icon.
      var shouldShowCompleted =
        data.state == EpisodeRewardsPanelEntry.State.PassedBeaten ||
        data.state == EpisodeRewardsPanelEntry.State.CurrentBeaten;

      // These optional references are null-checked, but coinsLabel, builderIcon and
      // dailyChallengeItemIcon are used without checks, so they must be assigned.
      if (completedTierPanel)
        completedTierPanel.SetActive(shouldShowCompleted);
      if (playThisTierPanel)
        playThisTierPanel.SetActive(data.state == EpisodeRewardsPanelEntry.State.CurrentNotBeaten);
      if (lockedTierPanel)
        lockedTierPanel.SetActive(data.state == EpisodeRewardsPanelEntry.State.Locked);

      if (normalTierName)
        normalTierName.gameObject.SetActive(!shouldShowCompleted);
      if (completedTierName)
        completedTierName.gameObject.SetActive(shouldShowCompleted);

      // Coins are hidden on beaten tiers, though their text is still set below.
      coinsLabel.gameObject.SetActive(!shouldShowCompleted);

      ConfigureRewardsIconsAndLabel(data);
    }

    void ConfigureRewardsIconsAndLabel(Data data)
    {
      // The builder reward only shows on tiers not yet beaten: the current unbeaten tier or a
      // locked one.
      var isBuilderRewardVisible = data.builderReward != null &&
                                   (data.state == State.CurrentNotBeaten ||
                                    data.state == State.Locked);
      builderIcon.gameObject.SetActive(isBuilderRewardVisible);
      if (isBuilderRewardVisible)
        builderIcon.sprite = data.builderDescriptions.GetDescriptionForType(data.builderReward.type).pedestalIcon;

      coinsLabel.text = L.FormatNumber(data.rewards.coins);

      // The daily challenge item shows only on the current tier, beaten or not, and only during a
      // daily challenge.
      if ((data.state == State.CurrentNotBeaten || data.state == State.CurrentBeaten) &&
          data.isInDailyChallenge)
      {
        dailyChallengeItemIcon.gameObject.SetActive(true);
        dailyChallengeItemIcon.sprite =
          data.dailyChallengeItemDescriptions.GetDescriptionByIndex(data.dailyChallengeItemIndex).startGameplayIcon;
      }
      else
        dailyChallengeItemIcon.gameObject.SetActive(false);
    }

    public void Hide()
    {
      gameObject.SetActive(false);
    }

    /// <summary>
    /// Every tween is inserted at time 0, so they all play together, and the sequence lasts 0.4s,
    /// the longest move. From() makes each tween run from its given value to the present one: alpha
    /// 0 up to the current alpha, and, because of From(true), 50 units below down to the current
    /// position.
    /// </summary>
    public Sequence CreateAnimation()
    {
      var sequence = DOTween.Sequence();

      sequence.Insert(0, DOTween.To(() => coinsLabel.alpha,
          (alpha) => coinsLabel.alpha = alpha,
          0,
          0.3f).From().SetEase(Ease.OutSine));
      sequence.Insert(0, coinsLabel.transform.DOLocalMoveY(-50, 0.4f).From(true));

      if (normalTierName)
      {
        // Each label fades in over 0.3s with OutSine easing while it rises 50 units over 0.4s.
        sequence.Insert(0, DOTween.To(() => normalTierName.alpha,
            (alpha) => normalTierName.alpha = alpha,
            0,
            0.3f).From().SetEase(Ease.OutSine));
        sequence.Insert(0, normalTierName.transform.DOLocalMoveY(-50, 0.4f).From(true));
      }

      if (completedTierName)
      {
        sequence.Insert(0, DOTween.To(() => completedTierName.alpha,
            (alpha) => completedTierName.alpha = alpha,
            0,
            0.3f).From().SetEase(Ease.OutSine));
        sequence.Insert(0, completedTierName.transform.DOLocalMoveY(-50, 0.4f).From(true));
      }

      // The icons are animated even when Configure has turned them off.
      sequence.Insert(0, builderIcon.DOFade(0, 0.3f).From().SetEase(Ease.OutSine));
      sequence.Insert(0, builderIcon.transform.DOLocalMoveY(-50, 0.4f).From(true));

      sequence.Insert(0, dailyChallengeItemIcon.DOFade(0, 0.3f).From().SetEase(Ease.OutSine));
      sequence.Insert(0, dailyChallengeItemIcon.transform.DOLocalMoveY(-50, 0.4f).From(true));

      // The three canvas groups are optional and only animated when assigned.
      if (lockedTierCanvasGroup)
      {
        sequence.Insert(0, lockedTierCanvasGroup.DOFade(0, 0.3f).From().SetEase(Ease.OutSine));
        sequence.Insert(0, lockedTierCanvasGroup.transform.DOLocalMoveY(-50, 0.4f).From(true));
      }

      if (currentTierCanvasGroup)
      {
        sequence.Insert(0, currentTierCanvasGroup.DOFade(0, .3f).From().SetEase(Ease.OutSine));
        sequence.Insert(0, currentTierCanvasGroup.transform.DOLocalMoveY(-50, 0.4f).From(true));
      }

      if (completedTierCanvasGroup)
      {
        sequence.Insert(0, completedTierCanvasGroup.DOFade(0, .3f).From().SetEase(Ease.OutSine));
        sequence.Insert(0, completedTierCanvasGroup.transform.DOLocalMoveY(-50, 0.4f).From(true));
      }

      return sequence;
    }

    public void StartParticles()
    {
      // Play(true) also starts the particle systems in child objects.
      if (currentTierParticleSystem)
        currentTierParticleSystem.Play(true);
    }

    public void StopParticles()
    {
      if (currentTierParticleSystem)
      {
        // Stop halts emission, and Clear then removes particles still alive, so nothing stays
        // visible after stopping.
        currentTierParticleSystem.Stop(true);
        currentTierParticleSystem.Clear(true);
      }
    }

    /// <summary>
    /// Everything Configure needs for one row. EpisodeRewardsPanel builds it once per shown tier.
    /// </summary>
    public struct Data
    {
      public int tier;
      public LevelTierRewards rewards;
      public BuilderTierConfig builderReward;
      public State state;
      public bool isFirst;
      public bool isInDailyChallenge;
      public int dailyChallengeItemIndex;
      public BuilderDescriptionsConfig builderDescriptions;
      public CoinsShopDescriptionsConfig coinDescriptions;
      public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptions;
    }

    /// <summary>
    /// PassedBeaten is an earlier beaten tier, CurrentNotBeaten and CurrentBeaten are the current
    /// tier, and Locked is a later tier not yet beaten.
    /// </summary>
    public enum State
    {
      PassedBeaten,
      CurrentNotBeaten,
      CurrentBeaten,
      Locked
    }
  }
}
