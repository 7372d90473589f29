/*
 * Modal dialog shown when a level is lost, offering replay, quit to city, or buying lives.
 * Configure stores the results parameters and fills the title panel. Replay spends a life through
 * TrySpendingLifeCommand using those stored start parameters and closes with Restart only when the
 * spend succeeds. Quit closes with GoToCity, and buying lives opens the lives shop without closing
 * the dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayLostDialogRoot : AnimatedModalSceneRoot<GameplayLostDialogRoot.UserAction>
    {
        public enum UserAction
        {
            GoToCity,
            Restart
        }

        [Inject]
        protected CommandFactory _commandFactory;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected ITimedEventsService _timedEventsService;
        [Inject]
        protected IDateTimeService _dateTimeService;

        public Button replayButton;
        public Button quitButton;
        public BuyLivesButton buyLivesButton;
        public GameplayTierTitlePanel titlePanel;

        private GameplayResultsParameters _gameplayResultsParameters;

        protected override bool HandleBackButton()
        {
            return false;
        }

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();
            replayButton.AddClickListener(HandleReplayButtonPressed);
            quitButton.AddClickListener(HandleQuitButtonPressed);
            buyLivesButton.SetupWithUserInventory(_userDataModel.GetInventory(), _configService.GetConfig<LivesConfig>(), _timedEventsService, _dateTimeService, false);
            buyLivesButton.buyButtonPressed.AddListener(HandleBuyLivesButtonPressed);
            // With zero lives left, the out-of-lives crosslink is refreshed, once, at construction
            // time.
            if (_userDataModel.GetInventory().GetLivesModel().GetLives() == 0)
            {
                _commandFactory.Get<RefreshNativeCrosslinkCommand>().Execute(NativeCrosslinkType.OutOfLives);
            }
        }

        public void Configure(GameplayResultsParameters data)
        {
            TierPath tierPath = data.startParameters.tierPath;
            Sprite overlaySprite = null;
            // Unity object truthiness: the overlay icon is used only when a theme description
            // config is assigned; otherwise the header gets a null overlay.
            if (data.startParameters.timedEventBasicThemeDescriptionConfig)
            {
                overlaySprite = data.startParameters.timedEventBasicThemeDescriptionConfig.roundIcon;
            }
            titlePanel.SetupHeader(new GameplayTierTitlePanel.Config
            {
                path = tierPath,
                levelNumber = data.startParameters.levelNumberText,
                hasTiers = _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.TIERS),
                overlayImage = overlaySprite
            });
            // Kept for the replay routine, so Configure must run before the replay button is used.
            _gameplayResultsParameters = data;
        }

        private void HandleQuitButtonPressed()
        {
            Dismiss(UserAction.GoToCity);
        }

        private void HandleReplayButtonPressed()
        {
            StartCoroutine(RestartLevelRoutine());
        }

        private IEnumerator RestartLevelRoutine()
        {
            TrySpendingLifeCommand restartLevel = _commandFactory.Get<TrySpendingLifeCommand>();
            // Waits for the life-spend attempt; on failure the dialog stays open and both buttons
            // remain usable.
            yield return restartLevel.ExecuteAsync(_gameplayResultsParameters.startParameters, true, "game_lost");
            if (restartLevel.WasSuccessful)
            {
                Dismiss(UserAction.Restart);
            }
        }

        private void HandleBuyLivesButtonPressed()
        {
            // The returned async result is not awaited, and the dialog stays open while the shop
            // runs.
            _commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(true, "game_lost");
        }
    }
}
