/*
 * Hosts the map settings modal: it passes injected services to three child panels and shows one of
 * them at a time. The general panel is the hub, and its settings and language signals switch to
 * the matching panel. The close button goes back to the general panel first and only dismisses the
 * dialog from there. A language picked in the language panel becomes the preferred language and
 * refreshes texts on the general panel. Four tween sequences slide the canvas group sideways on
 * open, close, suspend and resume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using fenlevio.application;
using fenlevio.foundation;
using fenlevio.city;
using fenlevio.gameplay;

namespace fenlevio.city {

	public class MapSettingsDialogRoot : AnimatedModalSceneRoot {

		public Button closeButton;
		public Button wholeScreenButton;

		public MapSettingsGeneralPanel generalPanel;
		public MapSettingsSettingsPanel settingsPanel;
		public MapSettingsLanguagePanel languagePanel;

		/// <summary>
		/// OnPostConstruct calls Setup on this without a null check, so it has to be assigned
		/// despite the null default.
		/// </summary>
		public HelpshiftNotificationBadge notificationBadge = null;

		[Inject]
		public FacebookModel _facebookModel {private get; set;}

		[Inject]
		public UserDataModel _userDataModel  {private get; set;}

		[Inject]
		public IAudioEngine _audioEngine {private get; set;}

		[Inject]
		public IHelpshiftService _helpshiftService {private get; set;}

		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		[Inject]
		public ISocialIdentityService _socialIdentityService {private get; set;}

		[Inject]
		public IUserSettingsService _userSettingsService {private get; set;}

		[Inject]
		public IFacebookService _facebookService {private get; set;}

		[Inject]
		public IImageCacheService _imageCacheService {private get; set;}

		public List<ImageCacheSpriteBehaviour> imageCacheSprites;

		/// <summary>
		/// Starts at None so that the first SwitchToState(General) is not rejected as a repeat of
		/// the current state.
		/// </summary>
		private State _state = State.None;

		/// <summary>
		/// Uses the injected services, so it must run after they are set. Panels are configured
		/// before their signals are subscribed and before the first switch shows the general panel.
		/// </summary>
		public override void OnPostConstruct() {
			settingsPanel.Configure(_audioEngine, _userSettingsService);
			generalPanel.Configure(_helpshiftService, _socialIdentityService, new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, new FacebookUIScoreData()));

			languagePanel.Configure(LocalizationConstants.supportedLanguages, LocalizationService.Instance.PreferredLanguage);

			closeButton.AddClickListener(HandleCloseButton);
			wholeScreenButton.AddClickListener(HandleWholeScreenButton);

			generalPanel.settingsPressedSignal.AddListener(HandleSettingsPressed);
			generalPanel.languagePressedSignal.AddListener(HandleLanguagePressed);
			languagePanel.languageSelectedSignal.AddListener(HandleLanguageSelected);

			SwitchToState(State.General);

			notificationBadge.Setup(_helpshiftService);

			foreach( ImageCacheSpriteBehaviour item in imageCacheSprites) {
				item.Configure(_imageCacheService);
			}
		}

		/// <summary>
		/// Refreshes the language button and the build info labels, whose texts come from L.Format
		/// and so follow the newly chosen language.
		/// </summary>
		private void HandleLanguageSelected(LocalizationConstants.Language language) {
			LocalizationService.Instance.PreferredLanguage = language;
			generalPanel.UpdateLanguageButton();
			generalPanel.SetupBuildInfo();
		}

		/// <summary>
		/// From Settings or Language this acts as back to General; only from General does it
		/// dismiss.
		/// </summary>
		private void HandleCloseButton() {
			if (_state == State.General) {
				Dismiss();
			} else {
				SwitchToState(State.General);
			}
		}

		private void HandleWholeScreenButton() {
			Dismiss();
		}

		private void HandleSettingsPressed() {
			SwitchToState(State.Settings);
		}

		private void HandleLanguagePressed() {
			SwitchToState(State.Language);
		}

		private IEnumerator ShowLanguageSelector() {
			var command = _commandFactory.Get<ShowModalDialogCommand<GenericListRoot, GenericListRoot.UserAction>>();

			yield return command.ExecuteAsync((root) => {
				var supportedLanguagesAsStrings = LocalizationConstants.supportedLanguages.ConvertAll((language) => {
					return LocalizationConstants.LanguageKeyToFullName(language);
				});
				root.Configure(supportedLanguagesAsStrings);
			});

			var selection = command.UserAction;

			int selectedItemIndex = selection.selectedItemIndex;
			if (selectedItemIndex != -1) {
				var selectedLanguage = LocalizationConstants.supportedLanguages[selectedItemIndex];
				LocalizationService.Instance.PreferredLanguage = selectedLanguage;
				generalPanel.UpdateLanguageButton();
			}
		}

		/// <summary>
		/// Hides all three panels, then shows only the one for newState. A repeat of the current
		/// state logs a warning and changes nothing. None throws, but only after _state has been
		/// set.
		/// </summary>
		private void SwitchToState(State newState) {
			if (_state == newState) {
				SBDebug.LogWarning("Trying to switch settings to the same state: " + newState);
				return;
			}

			settingsPanel.gameObject.SetActive(false);
			generalPanel.gameObject.SetActive(false);
			languagePanel.gameObject.SetActive(false);

			_state = newState;

			switch (_state) {
			case State.General:
				generalPanel.gameObject.SetActive(true);
				break;
			case State.Settings:
				settingsPanel.gameObject.SetActive(true);
				break;
			case State.Language:
				languagePanel.gameObject.SetActive(true);
				break;
			default:
				throw new UnityException("Unknown state type: " + _state);
			}
		}

		private enum State {
			None,
			General,
			Settings,
			Language
		}

		/// <summary>
		/// SetUpdate(true) makes these sequences ignore Time.timeScale. Here From() slides the
		/// canvas in from local x -1500 over 0.3 s, and the menu open sound plays at time 0.
		/// </summary>
		protected override DG.Tweening.Sequence CreateOpenSequence() {
			return DG.Tweening.DOTween.Sequence().SetRecyclable(true).SetAutoKill(true).SetUpdate(true)
				.Insert(0, DG.Tweening.ShortcutExtensions.DOLocalMoveX(canvasGroup.transform, -1500, .3f).From())
				.InsertCallback(0, ()=> AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN));
		}

		/// <summary>
		/// Slides the canvas out to local x -1500 in 0.2 s, which reverses the open slide.
		/// </summary>
		protected override DG.Tweening.Sequence CreateCloseSequence() {
			return DG.Tweening.DOTween.Sequence().SetRecyclable(true).SetAutoKill(true).SetUpdate(true)
				.Insert(0, DG.Tweening.ShortcutExtensions.DOLocalMoveX(canvasGroup.transform, -1500, .20f));
		}

		/// <summary>
		/// Fades and slides out together over 0.1 s. Input is cut off at time 0, so nothing can be
		/// clicked during the fade.
		/// </summary>
		protected override DG.Tweening.Sequence CreateSuspendSequence() {
			return DG.Tweening.DOTween.Sequence().SetRecyclable(true).SetAutoKill(true).SetUpdate(true)
				.Insert(0, DG.Tweening.ShortcutExtensions46.DOFade(canvasGroup, 0, 0.1f))
				.Insert(0f, DG.Tweening.ShortcutExtensions.DOLocalMoveX(canvasGroup.transform, -1500, 0.1f))
				.InsertCallback(0f, () => {
					canvasGroup.interactable = false;
					canvasGroup.blocksRaycasts = false;
				});
		}

		/// <summary>
		/// Waits 0.2 s, then fades in and slides to x 0 over 0.1 s. Input returns at 0.3 s, once
		/// both tweens have ended.
		/// </summary>
		protected override DG.Tweening.Sequence CreateResumeSequence() {
			return DG.Tweening.DOTween.Sequence().SetRecyclable(true).SetAutoKill(true).SetUpdate(true)
				.Insert(0.1f + 0.1f, DG.Tweening.ShortcutExtensions46.DOFade(canvasGroup, 1, 0.1f))
				.Insert(0.1f + 0.1f, DG.Tweening.ShortcutExtensions.DOLocalMoveX(canvasGroup.transform, 0, 0.1f))
				.InsertCallback(0.1f + 0.2f, () => {
					canvasGroup.interactable = true;
					canvasGroup.blocksRaycasts = true;
				});
		}
	}

}
