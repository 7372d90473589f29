/*
 * Bridges gameplay logic and the on-screen HUD. After injection it subscribes handlers to the toUI
 * signals and to the boost and pause buttons. Each incoming signal is forwarded to the top or
 * bottom view, and each button press goes back out as a fromUI dispatch. Configure receives the
 * level's start parameters and chooses which top-view panels show. OnDestroy removes the same
 * listeners and pops the back-button handler pushed at construction. Gameplay-camera world
 * positions are mapped onto the UI canvas so effects start where the object appeared on screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Implements the back-button interface, so OnBackButton can receive back presses between the
    /// push in OnPostConstruct and the pop in OnDestroy.
    /// </summary>
    public class GameplayUIRoot : foundation.SceneRoot, application.IBackButtonHandler
    {
        public CanvasScaler canvasScaler;
        public GameplayTopView topView;
        public GameplayBottomView bottomView;
        public GameplayNoTapTargetMessageBehaviour noTapTargetMessage;
        public GameplayScrollSkipMessage scrollSkipMessage;
        /// <summary>
        /// Renders the canvas. Its depth is set at construction, and it is the camera passed to the
        /// screen-to-canvas conversions.
        /// </summary>
        public Camera uiCamera;
        public Canvas canvas;
        /// <summary>
        /// Target rectangle for ScreenPointToLocalPointInRectangle in WorldToCanvasPosition.
        /// </summary>
        public RectTransform canvasRect;

        [Inject] protected GameplayUISignals _gameplayUISignals;
        [Inject] protected application.UserDataModel _userDataModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected IGameplayCameraEngine _gameplayCameraEngine;
        [Inject] protected application.IScreenService _screenService;
        [Inject] protected application.TimedEventsContentModel _timedEventsContentModel;
        [Inject] protected PowerUpsModel _powerUpsModel;
        [Inject] protected LevelModel _levelModel;
        [Inject] protected GameplayTutorialsModel _gameplayTutorialsModel;
        [Inject] protected foundation.CommandFactory _commandFactory;
        [Inject] protected application.TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;

        private float _lastUIScreenAspect;
        /// <summary>
        /// Set only by Configure for competition levels. While it stays null, competition resource
        /// collections are ignored.
        /// </summary>
        private application.CompetitionTimedEvent _competitionTimedEvent;

        /// <summary>
        /// Reads the injected fields, so it relies on injection having completed. Every listener
        /// added here has a matching removal in OnDestroy.
        /// </summary>
        public override void OnPostConstruct()
        {
            // The level name signal goes straight to the top view's method rather than through a
            // handler on this class.
            _gameplayUISignals.toUI.updateLevelNameLabelSignal.AddListener(topView.UpdateLevelNameLabel);
            _gameplayUISignals.toUI.updateObjectiveProgress.AddListener(HandleUpdateObjectiveProgress);
            _gameplayUISignals.toUI.updateScore.AddListener(HandleUpdateScore);
            _gameplayUISignals.toUI.resetCompetitionResource.AddListener(HandleResetCompetitionResource);
            _gameplayUISignals.toUI.collectCompetitionResource.AddListener(HandleCollectCompetitionResource);
            _gameplayUISignals.toUI.setBoostButtonActiveMode.AddListener(HandleSetBoostButtonActiveMode);
            _gameplayUISignals.toUI.unlockBoostButton.AddListener(HandleUnlockBoostButton);
            _gameplayUISignals.toUI.setCompanionPowerUpType.AddListener(HandleSetCompanionPowerUpType);
            _gameplayUISignals.toUI.setCompanionGaugeProgress.AddListener(HandleSetCompanionGaugeProgress);
            _gameplayUISignals.toUI.setCompanionGaugeEnabled.AddListener(HandleSetCompanionGaugeEnabled);
            _gameplayUISignals.toUI.setPauseButtonEnabled.AddListener(HandleSetPauseButtonEnabled);
            _gameplayUISignals.toUI.updateGatheredResources.AddListener(HandleUpdateGatheredResources);
            _gameplayUISignals.toUI.setNoTapTargetsMessageEnabled.AddListener(HandleSetNoTapTargetsMessageActiveMode);
            _gameplayUISignals.toUI.playFlyObjectiveIconAnimation.AddListener(HandlePlayFlyObjectiveIconAnimation);
            _gameplayUISignals.toUI.showScrollSkipMessage.AddListener(HandleScrollStart);
            _gameplayUISignals.toUI.hideScrollSkipMessage.AddListener(HandleScrollEnd);
            _gameplayUISignals.toUI.triggerPulsatingBoostButtons.AddListener(HandleTriggerPulsatingBoostButton);

            bottomView.pauseButtonSignal.AddListener(HandlePauseButton);

            bottomView.removeHingeButton.button.onClick.AddListener(HandleRemoveHingeButton);
            bottomView.fireballButton.button.onClick.AddListener(HandleFireballButton);
            bottomView.bombRushButton.button.onClick.AddListener(HandleBombRushButton);

            // Each boost button is prepared in three steps: inventory, then the tutorial and
            // timed-reward models, then its unlocked state.
            bottomView.removeHingeButton.SetupWithUserInventory(_userDataModel.GetInventory());
            bottomView.fireballButton.SetupWithUserInventory(_userDataModel.GetInventory());
            bottomView.bombRushButton.SetupWithUserInventory(_userDataModel.GetInventory());

            bottomView.removeHingeButton.Setup(_gameplayTutorialsModel, _timedRewardsGameplaySnapshotModel);
            bottomView.fireballButton.Setup(_gameplayTutorialsModel, _timedRewardsGameplaySnapshotModel);
            bottomView.bombRushButton.Setup(_gameplayTutorialsModel, _timedRewardsGameplaySnapshotModel);

            // Unlock state is read from progress once here. Boosts unlocked during play arrive
            // later through the unlockBoostButton signal.
            var isRemoveHingeUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(application.UnlockableFeatures.REMOVE_HINGE_BOOST);
            var isFireballUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(application.UnlockableFeatures.FIREBALL_BOOST);
            var isBombRushUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(application.UnlockableFeatures.BOMB_RUSH_BOOST);

            bottomView.removeHingeButton.SetupIsUnlocked(isRemoveHingeUnlocked);
            bottomView.fireballButton.SetupIsUnlocked(isFireballUnlocked);
            bottomView.bombRushButton.SetupIsUnlocked(isBombRushUnlocked);

            application.BackButtonHandler.PushBackButtonHandler(this);

            // The UI camera depth is derived from this scene root, so the HUD's draw order depends
            // on which scene it belongs to.
            uiCamera.depth = city.UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);
        }

        /// <summary>
        /// The competition event is stored for later resource collections. The panel is switched on
        /// only when general competition content exists. For a competition level without that
        /// content, the panel's active state is left unchanged.
        /// </summary>
        public void Configure(application.GameplayStartParameters gameplayParameters)
        {
            if (gameplayParameters.IsPartOfTimedEventType(application.TimedEventConstants.Type.Competition))
            {
                _competitionTimedEvent = (application.CompetitionTimedEvent)gameplayParameters.timedEvent;

                var hasContent = _timedEventsContentModel.IsGeneralCompetitionContentAvailable();
                if (hasContent)
                {
                    topView.competitionResourcePanel.gameObject.SetActive(true);
                    topView.competitionResourcePanel.Configure(_timedEventsContentModel.GetGeneralCompetitionContent());
                }
            }
            else
            {
                topView.competitionResourcePanel.gameObject.SetActive(false);
            }

            // The suppress flags are inverted: a level with suppressScoreDisplay true hides the
            // score container, and suppressResourcePayout hides the gathered-resources display.
            topView.scoreContainer.SetActive(!gameplayParameters.suppressScoreDisplay);
            topView.gatheredResources.gameObject.SetActive(!gameplayParameters.suppressResourcePayout);

            topView.Setup(_timedRewardsGameplaySnapshotModel);
        }

        public GameplayBottomView GetBottomView()
        {
            return bottomView;
        }

        public GameplayTopView GetTopView()
        {
            return topView;
        }

        /// <summary>
        /// Removes every subscription made in OnPostConstruct. The method-group removal of
        /// topView.UpdateLevelNameLabel matches the earlier addition because delegates with the
        /// same target and method compare equal.
        /// </summary>
        private void OnDestroy()
        {
            bottomView.removeHingeButton.button.onClick.RemoveListener(HandleRemoveHingeButton);
            bottomView.fireballButton.button.onClick.RemoveListener(HandleFireballButton);
            bottomView.bombRushButton.button.onClick.RemoveListener(HandleBombRushButton);

            bottomView.pauseButtonSignal.RemoveListener(HandlePauseButton);

            _gameplayUISignals.toUI.updateLevelNameLabelSignal.RemoveListener(topView.UpdateLevelNameLabel);
            _gameplayUISignals.toUI.updateObjectiveProgress.RemoveListener(HandleUpdateObjectiveProgress);
            _gameplayUISignals.toUI.updateScore.RemoveListener(HandleUpdateScore);
            _gameplayUISignals.toUI.resetCompetitionResource.RemoveListener(HandleResetCompetitionResource);
            _gameplayUISignals.toUI.collectCompetitionResource.RemoveListener(HandleCollectCompetitionResource);
            _gameplayUISignals.toUI.setBoostButtonActiveMode.RemoveListener(HandleSetBoostButtonActiveMode);
            _gameplayUISignals.toUI.unlockBoostButton.RemoveListener(HandleUnlockBoostButton);
            _gameplayUISignals.toUI.setCompanionPowerUpType.RemoveListener(HandleSetCompanionPowerUpType);
            _gameplayUISignals.toUI.setCompanionGaugeProgress.RemoveListener(HandleSetCompanionGaugeProgress);
            _gameplayUISignals.toUI.setCompanionGaugeEnabled.RemoveListener(HandleSetCompanionGaugeEnabled);
            _gameplayUISignals.toUI.setPauseButtonEnabled.RemoveListener(HandleSetPauseButtonEnabled);
            _gameplayUISignals.toUI.updateGatheredResources.RemoveListener(HandleUpdateGatheredResources);
            _gameplayUISignals.toUI.setNoTapTargetsMessageEnabled.RemoveListener(HandleSetNoTapTargetsMessageActiveMode);
            _gameplayUISignals.toUI.playFlyObjectiveIconAnimation.RemoveListener(HandlePlayFlyObjectiveIconAnimation);
            _gameplayUISignals.toUI.showScrollSkipMessage.RemoveListener(HandleScrollStart);
            _gameplayUISignals.toUI.hideScrollSkipMessage.RemoveListener(HandleScrollEnd);
            _gameplayUISignals.toUI.triggerPulsatingBoostButtons.RemoveListener(HandleTriggerPulsatingBoostButton);

            application.BackButtonHandler.PopBackButtonHandler(this);
        }

        /// <summary>
        /// Each boost click handler dispatches a fixed BoostType. Gameplay listeners decide what
        /// the press does; this class only reports it.
        /// </summary>
        private void HandleRemoveHingeButton()
        {
            _gameplayUISignals.fromUI.boostButtonPressed.Dispatch(BoostType.RemoveHinge);
        }

        private void HandleFireballButton()
        {
            _gameplayUISignals.fromUI.boostButtonPressed.Dispatch(BoostType.Fireball);
        }

        private void HandleBombRushButton()
        {
            _gameplayUISignals.fromUI.boostButtonPressed.Dispatch(BoostType.BombRush);
        }

        private void HandlePauseButton()
        {
            _gameplayUISignals.fromUI.pauseButtonPressed.Dispatch();
        }

        private void HandleUpdateObjectiveProgress(GameplayUISignals.ToUI.UpdateObjectiveProgressVO data)
        {
            topView.UpdateObjectiveProgress(data.objectiveType, data.progress, data.goal);
        }

        private void HandleUpdateScore(int score)
        {
            topView.UpdateScore(score);
        }

        private void HandleResetCompetitionResource()
        {
            topView.ResetCompetitionResourceAmount();
        }

        /// <summary>
        /// Does nothing outside competitions. Otherwise the multiplier is computed on every
        /// collection from the event and the level's tier path. Both cameras are passed so the top
        /// view can map the world-space origin into the UI.
        /// </summary>
        private void HandleCollectCompetitionResource(Vector2 origin)
        {
            if (_competitionTimedEvent != null)
            {
                var tierPath = _levelModel.gameplayParameters.tierPath;
                var multiplier = _commandFactory.Get<application.GetCompetitionTierMultiplierCommand>().Execute(_competitionTimedEvent, tierPath);
                topView.UpdateCompetitionResourceAmount(origin, multiplier, _gameplayCameraEngine.GetCamera(), uiCamera);
            }
        }

        private void HandleSetBoostButtonActiveMode(BoostType boostType, bool isEnabled)
        {
	        bottomView.SetBoostButtonActiveMode(boostType, isEnabled);
        }

        /// <summary>
        /// Marks the button unlocked. GetBoostButton throws for BoostType.None or any unmapped
        /// value.
        /// </summary>
        private void HandleUnlockBoostButton(BoostType boostType)
        {
	        var boostButton = GetBoostButton(boostType);
	        boostButton.SetupIsUnlocked(true);
        }

        private void HandleSetCompanionPowerUpType(config.PowerUpType type)
        {
            bottomView.companionGaugeView.SetPowerUpIcon(type);
        }

        private void HandleSetCompanionGaugeProgress(float progress)
        {
            bottomView.companionGaugeView.SetProgress(progress);
        }

        private void HandleSetCompanionGaugeEnabled(bool isEnabled)
        {
            bottomView.companionGaugeView.gameObject.SetActive(isEnabled);
        }

        /// <summary>
        /// Besides the button itself, interactable also gates OnBackButton, so disabling the pause
        /// button disables back-to-pause too.
        /// </summary>
        private void HandleSetPauseButtonEnabled(bool isEnabled)
        {
            bottomView.pauseButton.interactable = isEnabled;
        }

        public void HandleUpdateGatheredResources(ResourceCollection gatheredResources)
        {
            topView.UpdateGatheredResources(gatheredResources);
        }

        private void HandleSetNoTapTargetsMessageActiveMode(bool isActivated)
        {
            noTapTargetMessage.SetActivated(isActivated);
        }

        /// <summary>
        /// The world position from gameplay is converted to canvas space before the flying icon
        /// starts from it.
        /// </summary>
        private void HandlePlayFlyObjectiveIconAnimation(Vector2 originWorldPosition)
        {
            var position = WorldToCanvasPosition(originWorldPosition);
            topView.objectiveProgressView.ShowFlyingIconAnimation(position);
        }

        /// <summary>
        /// Staggers the pulse start times. The base delay is 2.0 seconds and grows by 0.2 after
        /// each button whose PlayPulsateAnimation returns true. If both RemoveHinge and Fireball
        /// return true, BombRush starts at 2.4. If only one does, BombRush starts at 2.2. If
        /// neither does, it starts at 2.0.
        /// </summary>
        private void HandleTriggerPulsatingBoostButton()
        {
            var delay = 2.0f;

            delay = GetBoostButton(BoostType.RemoveHinge).PlayPulsateAnimation(delay) ? delay + 0.2f : delay;
            delay = GetBoostButton(BoostType.Fireball).PlayPulsateAnimation(delay) ? delay + 0.2f : delay;

            GetBoostButton(BoostType.BombRush).PlayPulsateAnimation(delay);
        }

        /// <summary>
        /// A back press acts like a pause press, but only while the pause button is interactable.
        /// </summary>
        public void OnBackButton()
        {
            if (bottomView.pauseButton.interactable)
            {
                HandlePauseButton();
            }
        }

        /// <summary>
        /// The message object is activated before Show is called. HandleScrollEnd only calls Hide
        /// and leaves the object active.
        /// </summary>
        private void HandleScrollStart()
        {
            scrollSkipMessage.gameObject.SetActive(true);
            scrollSkipMessage.Show();
        }

        private void HandleScrollEnd()
        {
            scrollSkipMessage.Hide();
        }

        /// <summary>
        /// Only the position is converted to canvas space; rotation and velocity pass through
        /// unchanged. The gauge view's coroutine is returned to the caller.
        /// </summary>
        public Coroutine StartBubbleCollection(BubbleColor color, Vector3 bubblePosition, Quaternion bubbleRotation, Vector2 bubbleVelocity, bool isFloaty)
        {
            var vo = new GameplayCompanionGaugeView.CollectionEffectVo
            {
                color    = color,
                position = WorldToCanvasPosition(bubblePosition),
                rotation = bubbleRotation,
                velocity = bubbleVelocity,
                isFloaty = isFloaty
            };

            return bottomView.companionGaugeView.StartCollectBubbleAnimation(vo);
        }

        /// <summary>
        /// Same as bubble collection except that isFloaty is not set, so it keeps its default of
        /// false.
        /// </summary>
        public Coroutine StartShardCollection(BubbleColor color, Vector3 shardPosition, Quaternion shardRotation, Vector3 velocity)
        {
            var vo = new GameplayCompanionGaugeView.CollectionEffectVo
            {
                color    = color,
                position = WorldToCanvasPosition(shardPosition),
                rotation = shardRotation,
                velocity = velocity
            };

            return bottomView.companionGaugeView.StartCollectShardAnimation(vo);
        }

        /// <summary>
        /// Returns the button's highlight area rather than the button's own transform.
        /// </summary>
        public RectTransform GetBoostButtonRectTransform(BoostType boostType)
        {
            var boostButton = GetBoostButton(boostType);
            return boostButton.GetHighlightArea();
        }

        /// <summary>
        /// Maps each boost type to its button in the bottom view. None and any other value fall
        /// through to the exception.
        /// </summary>
        public GameplayBoostButton GetBoostButton(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    return bottomView.removeHingeButton;
                case BoostType.Fireball:
                    return bottomView.fireballButton;
                case BoostType.BombRush:
                    return bottomView.bombRushButton;
                case BoostType.None:
                    default:
                    throw new UnityException($"Invalid bost type: {boostType}");
            }
        }

        /// <summary>
        /// Projects the world point through the gameplay camera to a screen point. It then maps
        /// that point into canvasRect's local space using the UI camera, and converts it back to
        /// world space on the canvas transform. The result is a world position on the canvas, not a
        /// local one, and the Vector2 return drops z.
        /// </summary>
        private Vector2 WorldToCanvasPosition(Vector3 position)
        {
            var viewportPosition = RectTransformUtility.WorldToScreenPoint(_gameplayCameraEngine.GetCamera(), position);

            Vector2 viewportOrigin;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, viewportPosition, uiCamera, out viewportOrigin);
            return canvas.transform.TransformPoint(viewportOrigin);
        }
    }
}
