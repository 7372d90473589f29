/*
 * Pause dialog shown during gameplay. At construction it wires the buttons and audio toggles,
 * starts the lives counter and timer, and shows broken hearts when a life is at risk. Configure
 * then fills in the level label and objective, and allows restart unless the level belongs to a
 * Survival timed event. Quit and restart both wait for a confirmation command first. Restart also
 * needs a life to be spent successfully. Every exit path calls Dismiss with a UserAction, which
 * the opener of the modal reads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.application;
namespace fenlevio.gameplay
{
	public class GameplayPauseDialogRoot : AnimatedModalSceneRoot<GameplayPauseDialogRoot.UserAction>
	{
		/// <summary>
		/// The result passed to Dismiss; the command that opened the modal uses it to choose what
		/// happens next.
		/// </summary>
		public enum UserAction
		{
			Continue,
			Restart,
			Quit,
		}

		public Camera uiCamera;
		public GameplayPausePanelView pausePanel;
		public application.LivesInfoElement livesCountAndTimer;
		public Image[] brokenHearts;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected IAudioEngine _audioEngine;
		[Inject] protected application.UserDataModel _userDataModel;
		[Inject] protected LevelModel _levelModel;
		[Inject] protected application.ConfigService _configService;
		[Inject] protected application.IDateTimeService _dateTimeService;
		[Inject] protected application.ITimedEventsService _timedEventsService;
		[Inject] protected PowerUpsModel _powerUpsModel;
		/// <summary>
		/// Set only by Configure; the quit and restart confirmations pass it on, so Configure must
		/// have run before those buttons are used.
		/// </summary>
		private application.GameplayStartParameters _gameplayStartParameters;

		public override void OnPostConstruct()
		{
			base.OnPostConstruct();
			pausePanel.restartButton.AddClickListener(HandleRestartButton);
			pausePanel.quitButton.AddClickListener(HandleQuitButton);
			pausePanel.continueButton.AddClickListener(HandleContinueButton);
			// The alternate quit and continue buttons use the same handlers as the primary ones.
			pausePanel.altQuitButton.AddClickListener(HandleQuitButton);
			pausePanel.altContinueButton.AddClickListener(HandleContinueButton);
			pausePanel.musicToggle.onValueChanged.AddListener(HandleToggleMusic);
			pausePanel.sfxToggle.onValueChanged.AddListener(HandleToggleSFX);
			// Listeners are attached before this, and setting isOn raises onValueChanged when the
			// value changes, so the handlers may run with the engine's current state.
			pausePanel.musicToggle.isOn = _audioEngine.IsMusicOn();
			pausePanel.sfxToggle.isOn = _audioEngine.IsSfxOn();
			livesCountAndTimer.SetupAndStartUpdateRoutine(_userDataModel.GetInventory(), _configService.GetConfig<application.LivesConfig>(), _timedEventsService, _dateTimeService);
			// Read once at construction; the broken hearts are not updated later while the dialog
			// stays open.
			var isLosingLife = _userDataModel.GetInventory().GetLivesModel().IsAtRiskOfLosingLife();
			foreach (var brokenHeart in brokenHearts)
			{
				brokenHeart.enabled = isLosingLife;
			}
		}

		public void Configure(application.GameplayStartParameters gameplayStartParameters, gameplay.config.ObjectiveType objectiveType, int objectiveGoal)
		{
			_gameplayStartParameters = gameplayStartParameters;
			var tierPath = gameplayStartParameters.tierPath;
			Sprite timedEventOverlayImage = null;
			// Unity object truth test: the overlay stays null when no timed event theme is set.
			if (gameplayStartParameters.timedEventBasicThemeDescriptionConfig)
			{
				timedEventOverlayImage = gameplayStartParameters.timedEventBasicThemeDescriptionConfig.roundIcon;
			}
			pausePanel.SetupLabel(new GameplayTierTitlePanel.Config
			{
				path = tierPath,
				levelNumber = gameplayStartParameters.levelNumberText,
				maxlevelNumber = gameplayStartParameters.maxLevelNumberText,
				hasTiers = _userDataModel.GetProgress().IsFeatureUnlocked(application.UnlockableFeatures.TIERS),
				overlayImage = timedEventOverlayImage,
			});
			pausePanel.SetLevelObjective(objectiveType, objectiveGoal);

			// Survival timed events disable the restart button.
			var isSurvivalEvent = gameplayStartParameters.IsPartOfTimedEventType(application.TimedEventConstants.Type.Survival);
			pausePanel.SetRestartEnabled(!isSurvivalEvent);
		}

		/// <summary>
		/// The back button acts like Continue and reports the press as handled.
		/// </summary>
		protected override bool HandleBackButton()
		{
			Dismiss(UserAction.Continue);
			return true;
		}

		private void HandleContinueButton()
		{
			Dismiss(UserAction.Continue);
		}

		private void HandleQuitButton()
		{
			StartCoroutine(QuitRoutine());
		}

		/// <summary>
		/// If the player does not confirm, the dialog stays open and nothing else happens.
		/// </summary>
		private IEnumerator QuitRoutine()
		{
			var confirmGameplayQuit = _commandFactory.Get<ConfirmGameplayQuitCommand>();
			yield return confirmGameplayQuit.ExecuteAsync(_gameplayStartParameters);
			if (confirmGameplayQuit.IsConfirmed)
			{
				Quit();
			}
		}

		private void Quit()
		{
			// Resolves the at-risk life with both flags false before closing the dialog as Quit.
			_commandFactory.Get<application.ResolveLifeAtRiskCommand>().Execute(false, false);
			Dismiss(UserAction.Quit);
		}

		private void HandleRestartButton()
		{
			StartCoroutine(RestartRoutine());
		}

		private IEnumerator RestartRoutine()
		{
			// Restart uses the same confirmation command as quit.
			var confirmGameplayQuit = _commandFactory.Get<ConfirmGameplayQuitCommand>();
			yield return confirmGameplayQuit.ExecuteAsync(_gameplayStartParameters);
			if (confirmGameplayQuit.IsConfirmed)
			{
				Restart();
			}
		}

		private void Restart()
		{
			application.TrySpendingLifeCommand spendLifeForRestart = _commandFactory.Get<application.TrySpendingLifeCommand>();
			// The result is read once the call finishes; if no life is spent, the
			// dialog stays open and nothing restarts.
			StartCoroutine(SpendLifeAndRestartRoutine(spendLifeForRestart));
		}

		private IEnumerator SpendLifeAndRestartRoutine(application.TrySpendingLifeCommand spendLifeForRestart)
		{
			// Passes the level's gameplay parameters, true and the "game_paused" label; the dialog
			// closes as Restart only when the spend succeeds.
			yield return spendLifeForRestart.ExecuteAsync(_levelModel.gameplayParameters, true, "game_paused");
			if (spendLifeForRestart.WasSuccessful)
			{
				Dismiss(UserAction.Restart);
			}
		}

		private void HandleToggleMusic(bool value)
		{
			_audioEngine.ToggleMusicVolume(value);
		}

		private void HandleToggleSFX(bool value)
		{
			_audioEngine.ToggleSfxVolume(value);
		}
	}
}
