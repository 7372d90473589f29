/*
 * Shows the daily reward modal. Configure fills the cycle, jackpot and reward panels from today's
 * index and rewards, then either starts polling video ad availability or collapses at once to a
 * single claim button. Polling runs every 0.3 seconds of real time until the layout shrinks, and
 * pauses while an ad plays. The double button logs a tracking event and plays an ad. A full view
 * sets _isDouble, shrinks the layout and shows the doubled reward; any other result rechecks
 * availability. The claim handler dismisses with ClaimDouble or ClaimSimple depending on
 * _isDouble.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class DailyRewardDialogRoot : AnimatedModalSceneRoot<DailyRewardDialogRoot.UserAction>
	{
		public enum UserAction
		{
			ClaimSimple,
			ClaimDouble
		}

		public DailyRewardCyclePanel cyclePanel;
		public DailyRewardJackpotPanel jackpotPanel;
		public DailyRewardRewardPanel rewardPanel;
		public Button defaultClaimButton;
		public Button smallClaimButton;
		public Button doubleClaimButton;

		public RewardItemDescriptionConfig rewardItemDescriptionConfig;
		public DailyRewardBoxDescriptionConfig boxDescriptionConfig;

		[Inject]
		protected CommandFactory _commandFactory;

		[Inject]
		protected IVideoAdsService _videoAdsService;

		[Inject]
		protected IReachabilityService _reachabilityService;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected ITrackingService _trackingService;

		[Header("Animation")]
		public Transform titleBanner;
		public CanvasGroup buttonsContainer;
		public UIRingShape rays;
		public Image videoClapTop;

		[Header("VideoAdsLayout")]
		public RectTransform backgroundPanel;
		public CanvasGroup defaultClaimButtonContainer;
		public CanvasGroup smallClaimButtonContainer;
		public CanvasGroup doubleClaimButtonContainer;
		public UISpinner videoClapUiSpinner;
		public CanvasGroup doubleRewardGlowCanvasGroup;

		/// <summary>
		/// Decides which UserAction the claim handler dismisses with; only
		/// EnableDoubleRewardRoutine sets it.
		/// </summary>
		private bool _isDouble;
		private Sequence _clapSequence;
		/// <summary>
		/// Once true, UpdateStateRoutine exits its loop; ShrinkToSimpleClaimLayout sets it and
		/// nothing resets it.
		/// </summary>
		private bool _isShrinked;
		/// <summary>
		/// Pauses polling so CheckVideoAdStatus cannot change the double button or shrink the
		/// layout while an ad is showing.
		/// </summary>
		private bool _isWatchingVideo;
		private DailyRewardIndex _todaysIndex;
		private int _oneIndexedDayNumber;
		/// <summary>
		/// Used as the polling period, as several tween durations and as an insert time in the open
		/// sequence.
		/// </summary>
		private const float UPDATE_UI_INTERVAL = 0.3f;
		
		public DailyRewardDialogRoot() {
			return;
		}

		public void Configure(DailyRewardCycleConfig cycleConfig,
			DailyRewardBoxConfig.BoxType cycleBoxType,
			DailyRewardIndex todaysIndex,
			int oneIndexedDayNumber,
			int totalConfigDayCount,
			List<RewardItemConfig> todaysRewards)
		{
			this._todaysIndex = todaysIndex;
			this._oneIndexedDayNumber = oneIndexedDayNumber;
			DailyRewardBoxDescriptionConfigEntry boxDescriptionConfigEntry = this.boxDescriptionConfig.GetDescriptionForBoxType(cycleBoxType);
			this.cyclePanel.Configure(cycleConfig, this.rewardItemDescriptionConfig, boxDescriptionConfigEntry, todaysIndex.itemIndex, oneIndexedDayNumber);
			this.jackpotPanel.Configure(oneIndexedDayNumber, totalConfigDayCount);
			// Box days pass the whole reward list to the panel; other days show only the first
			// item and ignore the rest.
			if (todaysIndex.isBox)
			{
				this.rewardPanel.Configure(todaysRewards, cycleBoxType, boxDescriptionConfigEntry);
			}
			else
			{
				// On an empty list this returns early, before any button listener, clap tween or
				// ad polling is set up.
				if (todaysRewards.Count == 0)
				{
					SBDebug.LogError("DailyRewardDialogRoot should never be called with an empty list of rewards to give", null);
					this.rewardPanel.gameObject.SetActive(false);
					return;
				}

				RewardItemConfig todaysReward = todaysRewards[0];
				RewardItemDescriptionConfigEntry descriptionForRewardItemType = this.rewardItemDescriptionConfig.GetDescriptionForRewardItemType(todaysReward.GetRewardType());
				this.rewardPanel.Configure(todaysReward, descriptionForRewardItemType);
			}

			// Correct rays invariant to open animation
			this.rays.transform.localScale = new Vector3();

			// Correct visibility of the default claim button
			this.defaultClaimButtonContainer.alpha = 0f;
			this.defaultClaimButtonContainer.blocksRaycasts = false;

			// setup button listeners
			this.doubleClaimButton.AddClickListener(this.HandleDoubleButtonClicked);
			this.smallClaimButton.AddClickListener(this.HandleClaimButtonClicked);

			// With video ads enabled, the clapper loop and availability polling start. Without
			// them, the layout shrinks at once with no animation, so only the default claim button
			// shows.
			if (this._featureFlags.dailyBonusVideoAds)
			{
				// Gif Rewind animation
				Vector3 videoClapTopRotation = this.videoClapTop.transform.localRotation.eulerAngles;
				this._clapSequence = TweenFactory.UISequence()
					.Append(this.videoClapTop.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), .1f).SetEase(Ease.Linear))
					.Append(this.videoClapTop.transform.DOLocalRotate(videoClapTopRotation, .2f))
					.Append(this.videoClapTop.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), .1f).SetEase(Ease.Linear))
					.Append(this.videoClapTop.transform.DOLocalRotate(videoClapTopRotation, .2f))
					.AppendInterval(3f)
					.SetLoops(-1);
				StartCoroutine(this.UpdateStateRoutine());
			}
			else
			{
				this.ShrinkToSimpleClaimLayout(false);
			}
		}

		protected override bool HandleBackButton()
		{
			return false;
		}

		protected override Sequence CreateOpenSequence()
		{
			Sequence sequence = base.CreateOpenSequence();
			// The title banner grows from zero width starting at 0.2 s and lasts 0.3 s.
			sequence.Insert(0.2f,titleBanner.DOScaleX(0f, UPDATE_UI_INTERVAL)
				.From()
				.SetEase(Ease.OutBack));
			if (this.rewardPanel.IsBox())
			{
				// The box animation is added only when the reward panel holds a box.
				sequence.Insert(0.5f, this.rewardPanel.GetBoxSequence());
			}
			sequence.Insert(0.2f, cyclePanel.CreateOpenSequence());
			sequence.Insert(UPDATE_UI_INTERVAL, jackpotPanel.CreateOpenSequence());
			sequence.Insert(UPDATE_UI_INTERVAL, rays.transform.DOScale(1f, 0.2f));
			// Both button tweens are aligned to the end of the sequence: the buttons fade in and
			// slide up from 300 units below their current position, using a relative From.
			sequence.InsertAlignedToEnd(buttonsContainer.DOFade(0f, 0.2f).From());
			sequence.InsertAlignedToEnd(buttonsContainer.transform.DOLocalMoveY(-300f, 0.2f, false).From(true));
			return sequence;
		}

		protected override Sequence CreateCloseSequence()
		{
			Sequence sequence = base.CreateCloseSequence();
			// The rays fade out at the very start of the close sequence.
			sequence.Insert(0f, this.rays.DOFade(0f, 0.2f));
			return sequence;
		}

		[UsedImplicitly]
		protected void OnDisable()
		{
			this._clapSequence.Kill();
		}

		private IEnumerator UpdateStateRoutine()
		{
			ReusableWaitForSecondsRealtime waitInstruction = new ReusableWaitForSecondsRealtime(UPDATE_UI_INTERVAL);
			// While an ad plays, the loop yields each frame so polling resumes as soon as the ad
			// ends. Otherwise it checks status and then waits 0.3 s of real time, which timeScale
			// does not affect.
			while (!this._isShrinked)
			{
				if (this._isWatchingVideo)
				{
					yield return null;
					continue;
				}

				this.CheckVideoAdStatus();
				yield return waitInstruction;
			}
		}

		private void ShrinkToSimpleClaimLayout(bool isAnimated)
		{
			// Set first so the polling loop stops on its next pass.
			this._isShrinked = true;
			BlockInputToken token = this._blockInputEngine.LockInput("Shrink to simple claim layout");
			// Only the default button keeps a claim handler, and only its container takes
			// raycasts, so the small and double buttons go dead even before they fade out.
			this.defaultClaimButton.AddClickListener(this.HandleClaimButtonClicked);
			this.smallClaimButton.onClick.RemoveAllListeners();
			this.doubleClaimButton.onClick.RemoveAllListeners();
			this.defaultClaimButtonContainer.blocksRaycasts = true;
			this.smallClaimButtonContainer.blocksRaycasts = false;
			this.doubleClaimButtonContainer.blocksRaycasts = false;
			// The background shrinks by 200 units relative to its size while the containers
			// crossfade over 0.3 s; input stays locked until the final callback unlocks it.
			Sequence animation = TweenFactory.UISequence().Append(this.backgroundPanel.DOSizeDelta(new Vector2(0f, -200f), UPDATE_UI_INTERVAL).SetRelative())
				.Join(this.defaultClaimButtonContainer.DOFade(1f, UPDATE_UI_INTERVAL))
				.Join(this.smallClaimButtonContainer.DOFade(0f, UPDATE_UI_INTERVAL))
				.Join(this.doubleClaimButtonContainer.DOFade(0f, UPDATE_UI_INTERVAL))
				.AppendCallback(delegate { this._blockInputEngine.UnlockInput(token); });
			if (!isAnimated)
			{
				// Complete(true) jumps to the end and runs the callbacks, so the input lock is
				// released at once.
				animation.Complete(true);
			}
		}

		private void HandleClaimButtonClicked()
		{
			this.Dismiss(this._isDouble ? UserAction.ClaimDouble : UserAction.ClaimSimple);
		}

		private void HandleDoubleButtonClicked()
		{
			Dictionary<string,object> customTrackProperties = new Dictionary<string,object>
			{
				{"dlb_action", "video"},
				{"dlb_day", _oneIndexedDayNumber},
				{"dlb_cycle", _todaysIndex.cycleIndex}
			};
			this._trackingService.TrackDailyBonus(customTrackProperties);
			this.StartCoroutine(this.WatchVideoRoutine());
		}

		private IEnumerator WatchVideoRoutine()
		{
			// Disabled before the ad starts; CheckVideoAdStatus enables it again if offers are
			// still available afterwards.
			this.doubleClaimButton.interactable = false;
			this._isWatchingVideo = true;
			ShowVideoAdCommand commandInstance =  this._commandFactory.Get<ShowVideoAdCommand>();
			yield return commandInstance.ExecuteAsync("daily_bonus", false);
			this._isWatchingVideo = false;

			// Only a fully watched ad (End) grants the double reward. Any other result
			// re-evaluates availability, which can shrink the layout to the simple claim.
			if (commandInstance.Result == ShowVideoAdCommand.ShowResult.End)
			{
				this.StartCoroutine(this.EnableDoubleRewardRoutine());
			}
			else
			{
				this.CheckVideoAdStatus();
			}
		}

		private IEnumerator EnableDoubleRewardRoutine()
		{
			// This lock wraps the shrink's own lock and holds for about 0.5 s, until the panel
			// shows the doubled reward; the glow fades in over 0.3 s of that wait.
			BlockInputToken token = this._blockInputEngine.LockInput("Enable double reward routine");
			this._isDouble = true;
			this.ShrinkToSimpleClaimLayout(true);

			TweenFactory.UISequence().Append(this.doubleRewardGlowCanvasGroup.DOFade(1, UPDATE_UI_INTERVAL));
			yield return new WaitForSecondsRealtime(0.5f);
			this.rewardPanel.ShowDouble();

			this._blockInputEngine.UnlockInput(token);
		}

		private void CheckVideoAdStatus()
		{
			// There are three outcomes. Online with offers enables the button and hides the
			// spinner. A refreshing or warming-up state shows the spinner and disables the button,
			// even when offline, because that branch does not check reachability. Any other case
			// shrinks the layout and drops the double option.
			if (this._reachabilityService.IsOnline && this._videoAdsService.GetState() == VideoAdsService.State.OffersAvailable)
			{
				this.doubleClaimButton.interactable = true;
				this.videoClapUiSpinner.gameObject.SetActive(false);
				return;
			}

			if (this._videoAdsService.GetState() == VideoAdsService.State.RefreshingOffers
				|| this._videoAdsService.GetState() == VideoAdsService.State.WarmingUpMediation)
			{
				this.videoClapUiSpinner.gameObject.SetActive(true);
				this.doubleClaimButton.interactable = false;
				return;
			}
			ShrinkToSimpleClaimLayout(true);
		}
	}
}
