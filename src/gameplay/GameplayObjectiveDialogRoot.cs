/*
 * Runs a modal dialog that shows the level objective. It can also show a video-ad offer for the
 * companion power-up and, in competition events, a panel with the designated companion and its
 * point value. Configure fills these panels. Tapping the background, tapping play or pressing back
 * tracks a funnel step and then dismisses with Close. The watch-video path runs a coroutine that
 * dismisses with WatchVideoAd only when the ad ends; otherwise it takes the panel out of its
 * watching state. The open animation slides and fades in the competition panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using Debug = UnityEngine.Debug;

namespace fenlevio.gameplay
{
	public class GameplayObjectiveDialogRoot : AnimatedModalSceneRoot<GameplayObjectiveDialogRoot.Result>
	{
		public enum Result
		{
			Close,
			WatchVideoAd,
		}

		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected LevelModel _levelModel;
		[Inject] protected IReachabilityService _reachabilityService;
		[Inject] protected IVideoAdsService _videoAdsService;
		[Inject] protected ConfigService _configService;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected GameStatisticsModel _gameStatisticsModel;
		[Inject] protected CompanionModel _companionModel;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected TimedEventsContentModel _timedEventsContentModel;

		public ObjectivePanel objectivePanel;

		//Video advertisement
		public GameplayObjectiveDialogVideoPanel videoAdPanel;

		public Camera uiCamera;
		public Button wholeScreenBackgroundButton;
		public Button playButton;
		public CanvasGroup competitionPanel;
		public Image competitionPowerUp;
		public Image competitionResource;
		public TextMeshProUGUI competitionResourceLabel;
		public PowerUpDescriptionConfig powerUpDescriptionConfig;

		public override void OnPostConstruct()
		{
			// The panel stays hidden until Configure decides whether ads are shown.
			videoAdPanel.gameObject.SetActive(false);

			wholeScreenBackgroundButton.AddClickListener(HandleContinueButton);
			playButton.AddClickListener(HandleContinueButton);

			videoAdPanel.watchVideoSignal.AddListener(HandleWatchVideo);
			videoAdPanel.watchVideoBecameAvailableSignal.AddListener(HandleWatchVideoBecameAvailable);
		}

		public void Configure(LevelConfigProperties levelConfigProperties, bool showVideoAds)
		{
			objectivePanel.Configure(levelConfigProperties);

			// The panel's visibility follows showVideoAds, and the panel is configured only when
			// it is shown.
			videoAdPanel.gameObject.SetActive(showVideoAds);
			if (showVideoAds)
			{
				VideoAdsConfig videoAdsConfig = _configService.GetConfig<VideoAdsConfig>();
				IVideoAdsInventoryReadonly videoAdsInventory = _userDataModel.GetInventory().GetVideoAdsInventory();

				videoAdPanel.Configure(_videoAdsService, videoAdsConfig, _reachabilityService, _companionModel.powerUpType,
					videoAdsInventory);
			}

			// Hidden by default; it is shown only when every condition below holds.
			competitionPanel.gameObject.SetActive(false);
			
			// Requires a competition timed event, available general competition content, and a
			// designated companion that is neither None nor SuppressSpawn.
			if (_levelModel.gameplayParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Competition) && _timedEventsContentModel.IsGeneralCompetitionContentAvailable() &&
			    levelConfigProperties.designatedCompanion != PowerUpType.None && levelConfigProperties.designatedCompanion != PowerUpType.SuppressSpawn)
			{
				Sprite powerUpSprite = powerUpDescriptionConfig.GetDescriptionForType(levelConfigProperties.designatedCompanion).icon;
				Sprite resourceSprite = _timedEventsContentModel.GetGeneralCompetitionContent().resourceSprite;
				
				// The timed event is cast through object to CompetitionTimedEvent. The returned
				// value is shown as "= N", so 3 becomes "= 3".
				int tierPoints = _commandFactory.Get<GetCompetitionTierMultiplierCommand>().Execute(
					(CompetitionTimedEvent)(object)_levelModel.gameplayParameters.timedEvent, _levelModel.gameplayParameters.tierPath);

				competitionPowerUp.sprite = powerUpSprite;
				competitionResource.sprite = resourceSprite;
				competitionResourceLabel.text = "= " + tierPoints;
				
				competitionPanel.gameObject.SetActive(true);
			}
		}

		protected override bool HandleBackButton()
		{
			// Back acts exactly like continue and reports the press as handled.
			HandleContinueButton();
			return true;
		}

		private void HandleContinueButton()
		{
			TrackFunnel();
			Dismiss(Result.Close);
		}

		private void HandleWatchVideo()
		{
			StartCoroutine(WatchVideoRoutine());
		}

		private IEnumerator WatchVideoRoutine()
		{
			// Watching state is set before the ad is requested, so the panel reflects the pending
			// ad while the coroutine waits.
			videoAdPanel.SetToWatchingState(true);

			ShowVideoAdCommand showVideoAdCommand = _commandFactory.Get<ShowVideoAdCommand>();
			// The ad is requested from within gameplay.
			yield return showVideoAdCommand.ExecuteAsync("companion_charge", true);

			ShowVideoAdCommand.ShowResult videoAdResult = showVideoAdCommand.Result;
			// Only the End result grants the reward and closes the dialog. Any other result puts
			// the panel back to its non-watching state and leaves the dialog open.
			if (videoAdResult == ShowVideoAdCommand.ShowResult.End)
			{
				Dismiss(Result.WatchVideoAd);
			}
			else
			{
				videoAdPanel.SetToWatchingState(false);
			}
		}

		private void HandleWatchVideoBecameAvailable()
		{
			_gameStatisticsModel.statistics.videoAds.wasWatchVideoToPowerUpWatchable = true;
		}

		private void TrackFunnel()
		{
			TierPath tierPath = _levelModel.gameplayParameters.tierPath;
			// Only a valid tier path at tier 1 whose node path string is in the map gets tracked.
			// For example, "001-001-002" records level2_ingame_continue, and any other path tracks
			// nothing.
			if (tierPath.IsValid() && tierPath.tier == 1 && NODE_PATH_TO_FUNNEL_STEP.ContainsKey(tierPath.nodePath.ToString()))
			{
				var funnelStep = NODE_PATH_TO_FUNNEL_STEP[tierPath.nodePath.ToString()];
					
				_commandFactory.Get<TrackFunnelCommand>().Execute(funnelStep);
			}
		}

		protected override Sequence CreateOpenSequence()
		{
			Sequence openSequence = base.CreateOpenSequence();
			
			// From(true) starts the panel 200 units below its current local y and eases it back up
			// with OutBack over 0.3, while the fade starts from alpha 0. Both tweens begin 0.2
			// into the sequence.
			openSequence.Insert(0.2f, competitionPanel.transform.DOLocalMoveY(-200f, 0.3f).From(true).SetEase(Ease.OutBack))
				.Insert(0.2f, competitionPanel.DOFade(0, 0.1f).From());
			
			return openSequence;
		}
		
		protected override Sequence CreateCloseSequence()
		{
			Sequence closeSequence = base.CreateCloseSequence();
			
			return closeSequence;
		}
		
		/// <summary>
		/// Ordinal comparison means node path strings must match character for character.
		/// </summary>
		private static readonly Dictionary<string, FunnelStep> NODE_PATH_TO_FUNNEL_STEP =
			new Dictionary<string, FunnelStep>(StringComparer.Ordinal)
			{
				{ "001-001-002", FunnelStep.level2_ingame_continue },
				{ "001-001-003", FunnelStep.level3_ingame_continue },
			};
	}
}
