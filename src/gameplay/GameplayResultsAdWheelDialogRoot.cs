/*
 * Runs the post-level dialog that lets the player watch a video ad to spin a reward wheel, then
 * animates the won rewards into their places in the results screen. Configure has to run first: it
 * stores the reward container, the target positions, the config and the result parameters, builds
 * the wheel segments and wires the buttons and signals. A spin request starts
 * WatchVideoAndSpinRoutine, which checks that an ad can be watched, plays it and records it. It
 * then picks a spin result, spins the wheel, plays the reveal sequence and dismisses with Ok. The
 * Ok close sequence reads the stored spin result to fly each won icon to its position; Cancel
 * paths fall back to the base close sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.gameplay
{
	public class GameplayResultsAdWheelDialogRoot : AnimatedModalSceneRoot
	{
		public WheelDialogSpinPanel wheelDialogSpinPanel;
		public AdWheelVideoButtonBehaviour adWheelVideoButton;
		public Button closeButton;
		public Button infoButton;
		public TraderBehaviour traderBehaviour;

		[Header ("Animation")]
		public GameObject rewardsContainer;
		public Image darkOverlay;
		public Image doubleBanner;
		public Image animatedWheelIcon;
		public CanvasGroup iconContainer;
		public Image coinIcon;
		public Image piggyIcon;
		public Image competitionIcon;
		public Image commonIcon;
		public Image rareIcon;
		public Image epicIcon;
		public Material colorSpriteMaterial;
		public HorizontalLayoutGroup layoutGroup;

		[Inject]
		protected CommandFactory _commandFactory;

		[Inject]
		protected IVideoAdsService _videoAdsService;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected IReachabilityService _reachabilityService;

		[Inject]
		protected IDateTimeService _dateTimeService;

		/// <summary>
		/// Segments built once in Configure; the same list feeds the wheel panel's setup and the
		/// spin command, so the spin index matches the panel's segments.
		/// </summary>
		private List<WheelSegmentData> _wheelRewardList;
		private GameplayResultAdWheelConfig _adWheelConfig;
		/// <summary>
		/// Set only after a fully watched ad; SetupSpinRewardSequenceLayout and the Ok close
		/// sequence both read it, so they must run after the spin.
		/// </summary>
		private GameplayResultAdWheelSpinResult _wheelSpinResult;
		private GameplayResultsParameters _gameplayResultsParameters;
		private GameplayResultRewardPositions _rewardPositions;
		private IDoubleRewardItemContainer _rewardContainer;

		/// <summary>
		/// Each call adds the listeners again, so calling it twice would make every signal run its
		/// handler twice.
		/// </summary>
		public void Configure (IDoubleRewardItemContainer rewardContainer, GameplayResultRewardPositions rewardPositions, GameplayResultAdWheelConfig adWheelConfig, GameplayResultsParameters gameplayResultsParameters)
		{
			_rewardContainer = rewardContainer;
			_rewardPositions = rewardPositions;
			_adWheelConfig = adWheelConfig;
			_gameplayResultsParameters = gameplayResultsParameters;

			_wheelRewardList = _commandFactory.Get<GameplayWheelCalculateSegmentDataListCommand> ().Execute (adWheelConfig, gameplayResultsParameters);

			adWheelVideoButton.Setup (_videoAdsService);

			// One copy of the sprite material is shared by the animated icon and every reward
			// icon, so tweening _Amount on animatedWheelIcon.material affects them all without
			// touching the colorSpriteMaterial asset.
			Material colorMaterial = new Material (colorSpriteMaterial);

			animatedWheelIcon.material = colorMaterial;
			coinIcon.material = colorMaterial;
			piggyIcon.material = colorMaterial;
			competitionIcon.material = colorMaterial;
			commonIcon.material = colorMaterial;
			rareIcon.material = colorMaterial;
			epicIcon.material = colorMaterial;

			adWheelVideoButton.watchButtonSignal.AddListener (HandleVideoButton);
			wheelDialogSpinPanel.Setup (_wheelRewardList);
			// The wheel starts unlocked and is locked again only after a spin lands in
			// WatchVideoAndSpinRoutine.
			wheelDialogSpinPanel.SetWheelUnlocked (true);
            wheelDialogSpinPanel.requestSpinSignal.AddListener (HandleRequestSpinSignal);

			// Kept hidden until SetupSpinRewardSequenceLayout activates it at the start of the
			// reveal.
			rewardsContainer.SetActive (false);
			closeButton.AddClickListener (HandleCloseButton);
			infoButton.AddClickListener (HandleInfoButton);
		}

		protected override Sequence CreateOpenSequence ()
		{
			Sequence openSequence = TweenFactory.UISequence ().SetRecyclable (true).SetAutoKill (true);

			openSequence.InsertCallback (0, () => AudioEngine.Instance.PlaySFX (Sounds.AdWheel.DIALOG_OPEN));

			Sequence wheelPanelOpenSequence = wheelDialogSpinPanel.CreateOpenSequence ();
			openSequence.Join (wheelPanelOpenSequence);

			// Until the first ad spin completes the tutorial, the info dialog reopens at the end
			// of every opening; the trader's speech is inserted at 0.2s on the same sequence.
			openSequence.
				OnComplete (
					() => {
						if (!_userDataModel.GetProgress ().IsTutorialCompleted (Tutorials.GAMEPLAY_RESULT_AD_WHEEL_SPIN)) {
							ShowInfoDialog ();
						}
					}
				)
				.InsertCallback (.2f, () => traderBehaviour.SetTraderMessage (true, L.Format (LocaKeys.LEVEL_RESULT_wheel_speech)));

			return openSequence;
		}

		/// <summary>
		/// Moves target along a curve through a midpoint pushed sideways by half the horizontal
		/// distance. For example, from x=0 to x=100 the midpoint x=50 becomes 100, so the icon
		/// overshoots sideways before settling; speed is passed to DOPath as its duration.
		/// </summary>
		private Sequence CreateRewardMoveSubsequence(float delay, float speed, Transform target, Vector3 targetFinalPosition)
		{
			Vector3 from = target.position;

			//x push
			float xPush = (targetFinalPosition.x - from.x) * 0.5f;

			Vector3 targetIntermediatePush = Vector3.Lerp (target.position, targetFinalPosition, .5f);
			targetIntermediatePush.x += xPush;

			// The path omits the start point because DOPath begins from the target's current
			// position.
			Vector3[] path = new Vector3[2];
			path [0] = targetIntermediatePush;
			path [1] = targetFinalPosition;

			Sequence rewardMoveSequence = TweenFactory.UISequence ();
			rewardMoveSequence.Insert (delay, target.DOPath (path, speed, PathType.CatmullRom, PathMode.Sidescroller2D).SetEase (Ease.InBack));

			return rewardMoveSequence;
		}

		protected override Sequence CreateCloseSequence ()
		{
			// The layout group is disabled first; otherwise it would keep repositioning the icons
			// while they fly.
			if (userAction == DefaultModalUserAction.Ok) {
				layoutGroup.enabled = false;
				Sequence sequence = TweenFactory.UISequence ().SetRecyclable (true).SetAutoKill (true);
				sequence.Insert (0, darkOverlay.DOFade (0f, 0.3f));
				sequence.Insert (0, doubleBanner.DOFade (0f, 0.3f));
				sequence.Insert (0, doubleBanner.transform.DOLocalMoveY (500, 0.3f).SetRelative ().SetEase (Ease.InBack));
				sequence.Insert (0, doubleBanner.transform.DOLocalMoveX (-200, 0.3f).SetRelative ().SetEase (Ease.InBack));


				// Start time of each reward's flight. The first starts at 0.5s and each later one
				// 0.2s after the previous one. With coins and rare won, coins fly at 0.5 and land
				// at 0.8, and rare flies at 0.7 and lands at 1.0.
				float increment = 0.5f;


				GameplayResultAdWheelReward adWheelReward = _wheelSpinResult.gameplayResultAdWheelReward;

				//Coins
				if (adWheelReward.coins) {
					sequence.Insert (increment, CreateRewardMoveSubsequence (0, 0.3f, coinIcon.transform, _rewardPositions.coinPosition));
					// On arrival, after 0.3s of flight, the flying icon is hidden and the
					// container plays its matching double animation.
					sequence.InsertCallback (increment + 0.3f, () => {
						coinIcon.enabled = false;
						_rewardContainer.PlayDoubleCoinAnimation ();
					});

					increment += .2f;
				}

				//Piggy Bank
				if (adWheelReward.piggyCoins) {
					sequence.Insert (increment, CreateRewardMoveSubsequence (0, 0.3f, piggyIcon.transform, _rewardPositions.piggyPosition));
					sequence.InsertCallback (increment + 0.3f, () => {
						piggyIcon.enabled = false;
						_rewardContainer.PlayDoublePiggyAnimation ();
					});

					increment += .2f;
				}

				//Competition
				if (adWheelReward.competitionReward) {
					sequence.Insert (increment, CreateRewardMoveSubsequence (0, 0.3f, competitionIcon.transform, _rewardPositions.competitionPosition));
					sequence.InsertCallback (increment + 0.3f, () => {
						competitionIcon.enabled = false;
						_rewardContainer.PlayDoubleCompetitionAnimation ();
					});

					increment += .2f;
				}

				//Common Resource
				if (adWheelReward.commonResource) {
					sequence.Insert (increment, CreateRewardMoveSubsequence (0, 0.3f, commonIcon.transform, _rewardPositions.commonPosition));
					sequence.InsertCallback (increment + 0.3f, () => {
						commonIcon.enabled = false;
						_rewardContainer.PlayDoubleCommonAnimation ();
					});

					increment += .2f;
				}

				//Rare Resource
				if (adWheelReward.rareResource) {
					sequence.Insert (increment, CreateRewardMoveSubsequence (0, 0.3f, rareIcon.transform, _rewardPositions.rarePosition));
					sequence.InsertCallback (increment + 0.3f, () => {
						rareIcon.enabled = false;
						_rewardContainer.PlayDoubleRareAnimation ();
					});

					increment += .2f;
				}

				//Epic Resource
				if (adWheelReward.epicResource) {
					sequence.Insert (increment, CreateRewardMoveSubsequence (0, 0.3f, epicIcon.transform, _rewardPositions.epicPosition));
					sequence.InsertCallback (increment + 0.3f, () => {
						epicIcon.enabled = false;
						_rewardContainer.PlayDoubleEpicAnimation ();
					});
				}

				return sequence;
			} else {
				return base.CreateCloseSequence ();
			}
		}

		/// <summary>
		/// Back acts as the close button and reports the event as handled.
		/// </summary>
		protected override bool HandleBackButton ()
		{
			HandleCloseButton ();
			return true;
		}

		private void HandleCloseButton ()
		{
			// Cancel makes CreateCloseSequence use the base sequence, so no rewards fly.
			Dismiss (DefaultModalUserAction.Cancel);
		}

		private void HandleVideoButton ()
		{
			// Starts only the wheel's spin visuals on the watch-button signal; the ad and result
			// flow runs from requestSpinSignal.
			wheelDialogSpinPanel.spinningWheel.StartSpin ();
		}

		private void HandleInfoButton ()
		{
			ShowInfoDialog ();
		}

		private void ShowInfoDialog ()
		{
			// Opens the info modal asynchronously and configures it once it exists; the open
			// sequence also calls this on first use.
			_commandFactory.Get<ShowModalDialogCommand<GameplayResultAdWheelInfoDialogRoot>> ().ExecuteAsync (
			(root) => {
				root.Configure ();
			}
			);
		}

		private void HandleRequestSpinSignal ()
		{
			StartCoroutine(WatchVideoAndSpinRoutine());
		}

		/// <summary>
		/// Checks only direct children and their own activeSelf flag, ignoring whether a parent is
		/// inactive.
		/// </summary>
		private List<GameObject> GetVisibleRewards(GameObject rewardsContainer) {
			var availableRewardsContainers = new List<GameObject> ();

			foreach(Transform rewardContainer in rewardsContainer.transform) {
				if (rewardContainer.gameObject.activeSelf) {
					availableRewardsContainers.Add (rewardContainer.gameObject);
				}
			}

			return availableRewardsContainers;
		}

		/// <summary>
		/// Runs from the reveal sequence's OnStart, so the icons shown match the spin result before
		/// the layout is measured.
		/// </summary>
		private void SetupSpinRewardSequenceLayout() {
			GameplayResultAdWheelReward adWheelReward = _wheelSpinResult.gameplayResultAdWheelReward;
			int spinIndex = _wheelSpinResult.index;

			coinIcon.gameObject.SetActive (adWheelReward.coins);
			piggyIcon.gameObject.SetActive (adWheelReward.piggyCoins);
			competitionIcon.gameObject.SetActive (adWheelReward.competitionReward);
			commonIcon.gameObject.SetActive (adWheelReward.commonResource);
			rareIcon.gameObject.SetActive (adWheelReward.rareResource);
			epicIcon.gameObject.SetActive (adWheelReward.epicResource);
			
			// Counts the layout group's active children after the reward toggles above.
			List<GameObject> availableRewardsContainers = GetVisibleRewards (layoutGroup.gameObject);
			SpinningWheelSegmentBehaviour spinningWheelSegment = wheelDialogSpinPanel.GetSegment (spinIndex);

			//Setup icon to start at the right position
			animatedWheelIcon.sprite = spinningWheelSegment.icon.sprite;
			animatedWheelIcon.enabled = true;
			// The animated icon starts on the landed segment's icon, then the reveal tweens it to
			// the local origin.
			animatedWheelIcon.transform.position = spinningWheelSegment.icon.transform.position;
			animatedWheelIcon.transform.localScale = new Vector3 (.25f, .25f, .25f);
			doubleBanner.transform.localScale = new Vector3 (.25f, .25f, .25f);
			doubleBanner.transform.localPosition = new Vector3 (0, -100, 0);
			iconContainer.transform.localPosition = new Vector3 (0, 0, 0);

			// With n elements, pivotStart is n/2 and reducePerStep is 1/n. For n=5 (n/2 is 2 in
			// integer division) the pivot y offsets are 0.1, 0.125, 0, 0.125, 0.1, symmetric
			// around the middle element.
			int elementsCount = availableRewardsContainers.Count;
			float pivotStart = ((float)elementsCount * 0.5f);
			float reducePerStep = (1f / pivotStart) * 0.5f;

			//setup pivot(this will make icons converge)
			if (elementsCount > 2) {
				for (int i = 0; i < elementsCount; i++) {
					float pivotReduce = 0;

					if (i < elementsCount / 2) {
						pivotReduce = reducePerStep * (pivotStart / ((float)elementsCount - (float)i));
					} else if (i > elementsCount / 2) {
						pivotReduce = reducePerStep * (pivotStart / ((float)i + 1f));
					}

					RectTransform rectTransform = availableRewardsContainers [i].GetComponent <RectTransform>();
					Vector2 pivot = rectTransform.pivot;
					pivot.y += pivotReduce;
					rectTransform.pivot = pivot;
				}
			}

			// Reward icons stay invisible until the reveal sets the alpha to 1 at 1.3s.
			iconContainer.alpha = 0;
			rewardsContainer.SetActive (true);
		}

		private Sequence CreateSpinRewardSequence() {
			// The wheel flash starts as soon as the sequence is built, not when it starts playing.
			wheelDialogSpinPanel.PlayFlashWheelEntryAnimation(_wheelSpinResult.index);

			RectTransform doubleBannerTransform = doubleBanner.GetComponent<RectTransform> ();
			int amountPropertyId = Shader.PropertyToID ("_Amount");

			// Timeline: by 0.5s the icon flies to the centre and scales to 1 by 0.75s. The banner
			// fades in from 0.4s and the base close runs from 0.5s. From 1.0s the icon shakes and
			// _Amount tweens to 1, and the icons rise and appear at 1.3s. From 1.5s the banner
			// leaves, the spacing grows from -1000 to its current value, the icon shrinks and is
			// hidden at 1.6s, and _Amount goes back to 0; a 0.3s pause ends it.
			return TweenFactory.UISequence ()	
				.OnStart (() => SetupSpinRewardSequenceLayout () )
				.Insert(0f, darkOverlay.DOFade (0f, 0.3f).From())
				.Insert (0f, animatedWheelIcon.DOFade (0f, 0.05f).From ())
				.Insert (0f, animatedWheelIcon.transform.DOLocalMoveX (0, 0.5f).SetEase (Ease.OutQuad))
				.Insert (0f, animatedWheelIcon.transform.DOLocalMoveY (0, 0.5f).SetEase (Ease.InQuad))
				.Insert (0f, animatedWheelIcon.transform.DOScale (1f, 0.75f))
				.Insert (0.4f, doubleBanner.DOFade (0f, 0.3f).From ())
				.Insert (0.5f, doubleBannerTransform.DOLocalMove (new Vector3(doubleBannerTransform.localPosition.x, doubleBannerTransform.localPosition.y, doubleBannerTransform.localPosition.z), 0.3f).SetEase(Ease.OutElastic))
				.Insert (0.5f, doubleBanner.transform.DOScale (1f, 0.3f).SetEase(Ease.OutBack))
				.Insert (0.5f, base.CreateCloseSequence ())
				.Insert (1f, animatedWheelIcon.transform.DOShakePosition (.5f, 8f, 15, 25f))
				.Insert (1f, animatedWheelIcon.transform.DOScale (1.2f, 0.5f))
				.Insert (1.5f, animatedWheelIcon.transform.DOScale (.25f, 0.1f))
				.Insert (1f, DOTween.To (()=> animatedWheelIcon.material.GetFloat(amountPropertyId), (float a) => animatedWheelIcon.material.SetFloat(amountPropertyId, a), 1f, 0.5f))
				.InsertCallback (1.3f, () => iconContainer.alpha = 1)
				.Insert (1.1f, iconContainer.transform.DOLocalMoveY (350, 0.5f).SetEase(Ease.InQuad))

				.Insert (1.5f, doubleBanner.transform.DOLocalMoveY (500, 0.2f).SetEase(Ease.InQuad))
				.Insert (1.5f, doubleBanner.transform.DOLocalMoveX (0, 0.2f).SetEase(Ease.InQuad))

				.Insert (1.5f, doubleBanner.transform.DOScale (1.1f, 0.2f).SetEase(Ease.InBack))


				.Insert(1.5f, DOTween.To(()=> layoutGroup.spacing, (float s) => layoutGroup.spacing = s, -1000, .2f)
					.From()
					.SetEase(Ease.OutBack))

				.InsertCallback (1.6f, () => animatedWheelIcon.enabled = false)

				.Insert (1.5f, DOTween.To (()=> animatedWheelIcon.material.GetFloat(amountPropertyId), (float a) => animatedWheelIcon.material.SetFloat(amountPropertyId, a), 0f, 0.3f))
				.AppendInterval (0.3f);
		}

		private IEnumerator WatchVideoAndSpinRoutine()
		{
			IGameplayResultAdWheelInventoryReadonly wheelInventory = _userDataModel.GetInventory ().GetGameplayResultAdWheelInventory ();

			// If an ad cannot be watched now, the wheel stops and the dialog closes with Cancel.
			if (GameplayResultAdWheelQueries.IsAbleToWatchAnAd (wheelInventory, _adWheelConfig, _videoAdsService, _reachabilityService, _dateTimeService)) {
				// The video button shrinks away while the ad plays; it comes back only if the ad
				// did not reach its end.
				TweenFactory.UISequence ().Append (adWheelVideoButton.transform.DOScale (0, 0.15f).SetEase (Ease.InBack));


				ShowVideoAdCommand videoAdCommand = _commandFactory.Get<ShowVideoAdCommand> ();

				yield return videoAdCommand.ExecuteAsync ("eor_ad_wheel", true);

				// Only a fully watched ad counts; any other result restores the button and stops
				// the wheel without a spin.
				if (videoAdCommand.Result == ShowVideoAdCommand.ShowResult.End) {
					// The watched video is recorded before the spin, so it counts even if later
					// steps fail.
					_userDataModel.ModifyInventory (new GameplayResultAdWheelIncreaseWatchedVideosTransaction (_adWheelConfig, _dateTimeService));

					traderBehaviour.SetTraderMessage (false, string.Empty);

					// Input stays blocked through the spin, the wait and the reveal, and is
					// released just before dismissing.
					BlockInputToken blockToken = _blockInputEngine.LockInput("Gameplay result ad wheel spin");

					// Stays -1 unless this is the first spin, when the config's firstSpinIndex is
					// passed to the spin command.
					int predeterminedSpinIndex = -1;

					// Force a predetermined result on the player's first ad wheel spin
					if (!_userDataModel.GetProgress ().IsTutorialCompleted (Tutorials.GAMEPLAY_RESULT_AD_WHEEL_SPIN)) {
						predeterminedSpinIndex = _adWheelConfig.firstSpinIndex;
						// Completing the tutorial here also stops the open sequence from showing
						// the info dialog again.
						_userDataModel.ModifyProgress (new CompleteTutorialTransaction (Tutorials.GAMEPLAY_RESULT_AD_WHEEL_SPIN));
					}

					_wheelSpinResult = _commandFactory.Get<GameplayResultAdWheelSpinCommand> ().Execute(_wheelRewardList, predeterminedSpinIndex, _gameplayResultsParameters);

					// Waits until the wheel has landed on the chosen segment before locking it.
					yield return wheelDialogSpinPanel.SpinToIndex (_wheelSpinResult.index);

					wheelDialogSpinPanel.SetWheelUnlocked (false);

					// Real-time wait, so the pause is not affected by Time.timeScale.
					yield return new WaitForSecondsRealtime (2f);

					Sequence sequence = CreateSpinRewardSequence ();

					yield return sequence.WaitForCompletion ();

					_blockInputEngine.UnlockInput (blockToken);

					// Ok makes CreateCloseSequence fly the won icons, using the _wheelSpinResult
					// set above.
					Dismiss (DefaultModalUserAction.Ok);
				} else {
					TweenFactory.UISequence ().Append (adWheelVideoButton.transform.DOScale (1f, 0.15f).SetEase (Ease.OutBack));
					wheelDialogSpinPanel.StopWheel ();
				}
			} else {
				wheelDialogSpinPanel.StopWheel ();
				Dismiss (DefaultModalUserAction.Cancel);
			}
			
		}

	}
}
