/*
 * Drives the map overlay: a vertical column of tab buttons, a quick-button panel, and a sliding
 * panel whose content is loaded from an additive scene for each tab. Configure must run first. It
 * wires the buttons, sets up the shared notification providers, and starts a once-per-second
 * refresh whose count changes update the tab badges. ShowTab and HideTab share _activeTabButton
 * and _currentTabContent, plus two reusable DOTween sequences, and each completes the other's
 * sequence before restarting its own. LoadAndShowPageRoutine loads a tab's scene, keeps its
 * Content, configures it with this holder, then destroys the loaded root object and unloads the
 * scene.
 */
using System;
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class MapUIRoot : AnimatedModalSceneRoot, IMapUITabContentHolder
    {
        /// <summary>
        /// A single provider set is shared with the quick-button panel and the tab badges, and is
        /// exposed through GetNotificationCountProviders.
        /// </summary>
        private readonly NotificationCountProviders _notificationCountProviders = new NotificationCountProviders();

        [Header("UI")] public Camera uiCamera;

        [Header("Quick Buttons")] public MapUIQuickButtonPanel quickButtonPanel;

        [Header("Tabs")] public MapUITabButton[] tabButtons;

        public RectTransform tabPanel;
        public CanvasGroup backgroundCanvasGroup;
        public Button backgroundButton;
        public RectTransform tabContentContainer;
        public Image tabBackground;
        public RectTransform tabButtonAnchor;
        public Button collapseButton;

        [Inject] protected CommandFactory _commandFactory;

        [Inject] protected IHelpshiftService _helpshiftService;

        [Inject] protected FeatureFlags _featureFlags;

        [Inject] protected Injector _injector;

        [Inject] protected UserDataModel _userDataModel;

        [Header("Highlight")] public HighlightPanel backgroundPanel;

        public Button backgroundHighlightButton;
        public HighlightHandPanel highlightHandPanel;

        [Header("Animation")] public RectTransform tabContainer;

        public RectTransform quickButtonContainer;
        public RectTransform quickButtonShowLocation;
        public RectTransform quickButtonHideLocation;
        public RectTransform tabsShowLocation;
        public RectTransform tabsHideLocation;
        public FrameRateToggle frameRateToggle;
        /// <summary>
        /// The tab panel anchor slides this far left to reveal tab content; closing slides it back
        /// to 0.
        /// </summary>
        private const float TAB_CONTENT_MOVE_DISTANCE = 770f;
        /// <summary>
        /// The selected tab. Null means the tab panel is closed, which is what
        /// CanSuspendFromAsyncPopup and ShowTabRoutine test.
        /// </summary>
        private MapUITabButton _activeTabButton;
        /// <summary>
        /// Built lazily once with auto-kill off so the same sequence can be restarted for every
        /// open; OnDisable kills both.
        /// </summary>
        private Sequence _openTabSequence;
        private Sequence _closeTabSequence;

        private IMapUITabContent _currentTabContent;
        /// <summary>
        /// LoadAndShowPage resets this to None after any load, so only the first page load after
        /// Configure can count as the startup tab.
        /// </summary>
        private Tab _startupTab;
        /// <summary>
        /// Holds the latest page-load coroutine; ShowTabRoutine waits on it to know when the page
        /// exists.
        /// </summary>
        private Coroutine _currentLoadTabRoutine;

        /// <summary>
        /// Held from the start to the end of an open or close animation.
        /// </summary>
        private BlockInputToken _blockInputToken;

        public override ModalSceneType ModalSceneType => ModalSceneType.Overlay;
        /// <summary>
        /// Async popups may suspend this screen only while no tab is open.
        /// </summary>
        public override bool CanSuspendFromAsyncPopup => _activeTabButton == null;

        public void Configure(Tab startupTab = Tab.None)
        {
            _startupTab = startupTab;
            SetupQuickButtons();
            SetupTabButtons();
            SetupNotificationCountProviders();

            backgroundPanel.Reset();
            highlightHandPanel.Hide();
            backgroundCanvasGroup.alpha = 0;
            backgroundButton.AddClickListener(HandleBackgroundButton);
            backgroundHighlightButton.AddClickListener(HandleBackgroundHighlightButton);

            collapseButton.transform.localScale = Vector3.zero;
            collapseButton.AddClickListener(HandleCollapseButton);
            // Runs once immediately for the current screen size, then on every size change until
            // HandleDestroy removes the listener.
            HandleScreenSizeChanged();
            _screenService.ScreenSizeChangedSignal.AddListener(HandleScreenSizeChanged);
        }

        /// <summary>
        /// The returned coroutine finishes after the tab's page has loaded and any running open
        /// animation has ended; onTabLoaded runs between those two points.
        /// </summary>
        public Coroutine OpenTab(Tab tab, Action onTabLoaded = null)
        {
            return StartCoroutine(ShowTabRoutine(tab, onTabLoaded));
        }

        public void EnableMissionsTab()
        {
            MapUITabButton missionsTabButton = GetTabButton(Tab.Missions);
            // Positions are packed by visible count, so showing the button requires a relayout.
            if (missionsTabButton)
            {
                missionsTabButton.gameObject.SetActive(true);
                UpdateTabPositions();
            }
        }

        protected override void HandleDestroy()
        {
            _screenService.ScreenSizeChangedSignal.RemoveListener(HandleScreenSizeChanged);
        }

        /// <summary>
        /// Back goes to the open tab's content if there is any; otherwise it asks whether to quit.
        /// </summary>
        protected override bool HandleBackButton()
        {
            if (_currentTabContent != null)
            {
                _currentTabContent.HandleBackButton();
            }
            else
            {
                StartCoroutine(QuitDialogRoutine());
            }

            return false;
        }

        private void Refresh()
        {
            quickButtonPanel.Refresh();
            _notificationCountProviders.Update();
        }

        protected override Sequence CreateOpenSequence()
        {
            // From() starts both containers at their hide positions and tweens them to where they
            // sit now; the startup tab opens only after they arrive.
            return TweenFactory.UISequence().Join(
                    tabContainer.DOLocalMoveX(tabsHideLocation.localPosition.x, 0.3f).From())
                .Join(quickButtonContainer.DOLocalMoveY(quickButtonHideLocation.transform.localPosition.y, 0.3f)
                    .From())
                .AppendCallback(OpenStartupTab);
        }

        protected override Sequence CreateSuspendSequence()
        {
            // The tab is closed before the containers slide out, so the screen resumes with no tab
            // open.
            HideTab();
            return TweenFactory.UISequence()
                .Join(tabContainer.DOLocalMoveX(tabsHideLocation.localPosition.x, 0.3f))
                .Join(quickButtonContainer.DOLocalMoveY(quickButtonHideLocation.transform.localPosition.y, 0.3f));
        }

        protected override Sequence CreateResumeSequence()
        {
            // Refresh runs first, so badges and quick buttons are current as the containers slide
            // back in.
            return TweenFactory.UISequence()
                .AppendCallback(() => { Refresh(); })
                .Join(tabContainer.DOLocalMoveX(tabsShowLocation.localPosition.x, 0.3f))
                .Join(quickButtonContainer.DOLocalMoveY(quickButtonShowLocation.transform.localPosition.y, 0.3f));
        }

        protected override Sequence CreateCloseSequence()
        {
            return TweenFactory.UISequence().Join(tabContainer.DOLocalMoveX(tabsHideLocation.localPosition.x, 0.3f))
                .Join(quickButtonContainer.DOLocalMoveY(quickButtonHideLocation.transform.localPosition.y, 0.3f));
        }

        private void OpenStartupTab()
        {
            if (_startupTab != Tab.None)
            {
                ShowTab(_startupTab);
            }
        }

        public RectTransform GetContainer()
        {
            return tabContentContainer;
        }

        public void CloseContent()
        {
            HideTab();
        }

        public NotificationCountProviders GetNotificationCountProviders()
        {
            return _notificationCountProviders;
        }

        public IHighlightPanel GetHightlightPanel()
        {
            return backgroundPanel;
        }

        public HighlightHandPanel GetHighlightHandPanel()
        {
            return highlightHandPanel;
        }

        public IBlockInputEngine GetBlockInputEngine()
        {
            return _blockInputEngine;
        }

        /// <summary>
        /// Returns null when no content is loaded or when the content is a different type.
        /// </summary>
        public TContent GetContent<TContent>() where TContent : class, IMapUITabContent
        {
            return _currentTabContent as TContent;
        }

        public void RequestHighFramerate()
        {
            frameRateToggle.SetHighFrameRateRequest(true);
        }

        public void RequestLowFramerate()
        {
            frameRateToggle.SetHighFrameRateRequest(false);
        }

        private void SetupQuickButtons()
        {
            // The panel's dependencies are injected before Setup hands it the shared providers.
            _injector.Inject(quickButtonPanel);
            quickButtonPanel.Setup(_notificationCountProviders);
        }

        private void ShowQuickButtons()
        {
            quickButtonPanel.Show();
        }

        private void HideQuickButtons()
        {
            quickButtonPanel.Hide();
        }

        [UsedImplicitly]
        protected void OnDisable()
        {
            // Kill(false) stops the sequences where they are rather than completing them, so their
            // remaining callbacks do not run.
            if (_openTabSequence != null)
                _openTabSequence.Kill(false);
            if (_closeTabSequence != null)
                _closeTabSequence.Kill(false);
        }

        private void SetupNotificationCountProviders()
        {
            _notificationCountProviders.Setup(_injector);
            StartCoroutine(UpdateNotificationCountProvidersRoutine());
        }

        private IEnumerator UpdateNotificationCountProvidersRoutine()
        {
            // One wait object is reused on every loop, and it counts unscaled real time.
            var waitTime = new ReusableWaitForSecondsRealtime(1f);
            while (true)
            {
                _notificationCountProviders.Update();
                yield return waitTime;
            }
        }

        private void SetupTabButtons()
        {
            for (var i = 0; i < tabButtons.Length; i++)
            {
                var tabButton = tabButtons[i];
                tabButton.buttonSignal.AddListener(HandleTabButton);
            }

            // Only these four providers drive tab badges, and a change in any one of them
            // recomputes every badge.
            _notificationCountProviders.Get<HelpshiftNotificationCountProvider>().NotificationCountChangedSignal
                .AddListener(UpdateTabNotifications);
            _notificationCountProviders.Get<MissionNotificationCountProvider>().NotificationCountChangedSignal
                .AddListener(UpdateTabNotifications);
            _notificationCountProviders.Get<InboxNotificationCountProvider>().NotificationCountChangedSignal
                .AddListener(UpdateTabNotifications);
            _notificationCountProviders.Get<CustomizationNotificationCountProvider>().NotificationCountChangedSignal
                .AddListener(UpdateTabNotifications);

            // The Missions tab stays hidden until the recommended-missions feature is unlocked;
            // EnableMissionsTab shows it later.
            if (!_userDataModel.GetProgress()
                .IsFeatureUnlocked(UnlockableFeatures.RECOMMENDED_MISSIONS))
            {
                var missionButton = GetTabButton(Tab.Missions);
                if (missionButton)
                {
                    missionButton.gameObject.SetActive(false);
                    UpdateTabPositions();
                }
            }
        }

        /// <summary>
        /// Stacks active buttons downward from the anchor, one anchor height apart, skipping hidden
        /// ones. For example, with the anchor at y 0 and a height of 100, visible buttons land at
        /// 0, -100 and -200 even when a hidden button sits between them in the array.
        /// </summary>
        private void UpdateTabPositions()
        {
            var visibleTabs = 0;
            for (var i = 0; i < tabButtons.Length; i++)
            {
                var tabButton = tabButtons[i];
                if (tabButton.gameObject.activeSelf)
                {
                    tabButton.transform.localPosition = tabButtonAnchor.localPosition +
                                                        (Vector3.down * tabButtonAnchor.sizeDelta.y * visibleTabs);
                    visibleTabs += 1;
                }
            }
        }

        private void UpdateTabNotifications()
        {
            var settingsNotificationCount =
                _notificationCountProviders.Get<HelpshiftNotificationCountProvider>().GetNotificationCount();
            var missionNotificationCount =
                _notificationCountProviders.Get<MissionNotificationCountProvider>().GetNotificationCount();
            // The Extras badge is the sum of the inbox and customization counts; for example, 1 +
            // 2 shows "3".
            var extrasNotificationCount =
                _notificationCountProviders.Get<InboxNotificationCountProvider>().GetNotificationCount() +
                _notificationCountProviders.Get<CustomizationNotificationCountProvider>().GetNotificationCount();

            for (var i = 0; i < tabButtons.Length; i++)
            {
                var tabButton = tabButtons[i];
                // Buttons for any other tab keep their current badge.
                switch (tabButton.tab)
                {
                    case Tab.Settings:
                        tabButton.SetNotificationCount(settingsNotificationCount);
                        break;
                    case Tab.Missions:
                        tabButton.SetNotificationCount(missionNotificationCount);
                        break;
                    case Tab.Extras:
                        tabButton.SetNotificationCount(extrasNotificationCount);
                        break;
                }
            }
        }

        private void HandleTabButton(Tab tab)
        {
            ShowTab(tab);
        }

        /// <summary>
        /// Selecting the tab that is already active does nothing. Switching between tabs keeps the
        /// panel open and swaps content directly; only an open from the closed state plays the open
        /// sequence.
        /// </summary>
        private void ShowTab(Tab tab)
        {
            var tabButton = GetTabButton(tab);
            if (tabButton != null)
            {
                if (tabButton != _activeTabButton)
                {
                    var previousTabButton = _activeTabButton;
                    _activeTabButton = tabButton;
                    tabButton.PlayActivateAnimation();
                    if (previousTabButton != null)
                    {
                        previousTabButton.PlayDeactivateAnimation();
                    }

                    // The order is: block input and raise the frame rate, let the background catch
                    // raycasts and start loading content while it fades in, slide the panel and
                    // scale in the collapse button, then restore the frame rate and input.
                    if (_openTabSequence == null)
                    {
                        _openTabSequence = TweenFactory.UISequence().SetAutoKill(false);
                        _openTabSequence.AppendCallback(BlockInput);
                        _openTabSequence.AppendCallback(RequestHighFramerate);
                        _openTabSequence.AppendCallback(() => { backgroundCanvasGroup.blocksRaycasts = true; });
                        _openTabSequence.AppendCallback(ShowCurrentTabContent);
                        _openTabSequence.Join(backgroundCanvasGroup.DOFade(1, 0.3f));
                        _openTabSequence.Append(
                            tabPanel.DOAnchorPosX(-TAB_CONTENT_MOVE_DISTANCE, 0.3f));
                        _openTabSequence.Join(collapseButton.transform.DOScale(1, 0.15f));
                        _openTabSequence.AppendCallback(RequestLowFramerate);
                        _openTabSequence.AppendCallback(UnblockInput);
                        _openTabSequence.Pause();
                    }

                    if (_closeTabSequence != null)
                    {
                        // Completing a running close first snaps the panel shut and runs its end
                        // callback, which destroys the old content before the open restarts.
                        _closeTabSequence.Complete();
                    }

                    if (previousTabButton == null)
                    {
                        _openTabSequence.Restart();
                    }
                    else
                    {
                        // The old content hides and destroys itself while the new page starts
                        // loading; _currentTabContent is reassigned when that load finishes.
                        _currentTabContent.PlayHideAnimationAndDestroy();
                        ShowCurrentTabContent();
                    }

                    GetHightlightPanel().Reset();
                    GetHighlightHandPanel().Hide();
                    HideQuickButtons();
                    UpdateTabButtonZOrder();
                }
            }
            else
            {
                // An unknown tab is logged and whatever is open gets closed.
                SBDebug.LogWarning("Could not find tab button for tab", tab.ToString());
                HideTab();
            }
        }

        /// <summary>
        /// With no tab open, this only restores the quick buttons, the z-order and the highlights.
        /// </summary>
        private void HideTab()
        {
            if (_activeTabButton != null)
            {
                _activeTabButton.PlayDeactivateAnimation();
                _activeTabButton = null;

                if (_closeTabSequence == null)
                {
                    _closeTabSequence = TweenFactory.UISequence().SetAutoKill(false);
                    _closeTabSequence.AppendCallback(BlockInput);
                    _closeTabSequence.AppendCallback(RequestHighFramerate);
                    _closeTabSequence.Append(tabPanel.DOAnchorPosX(0f, 0.3f));
                    _closeTabSequence.Join(collapseButton.transform.DOScale(0, 0.15f));
                    _closeTabSequence.Join(backgroundCanvasGroup.DOFade(0, 0.3f));
                    _closeTabSequence.AppendCallback(HandleCloseTabSequenceEnd);
                    _closeTabSequence.AppendCallback(RequestLowFramerate);
                    _closeTabSequence.AppendCallback(UnblockInput);
                    _closeTabSequence.Pause();
                }

                if (_openTabSequence != null)
                {
                    // Completing the open sequence runs its pending callbacks. Because
                    // _activeTabButton is already null, its ShowCurrentTabContent loads nothing.
                    _openTabSequence.Complete();
                }

                _closeTabSequence.Restart();
            }

            ShowQuickButtons();
            UpdateTabButtonZOrder();
            backgroundPanel.Reset();
            highlightHandPanel.Hide();
        }

        /// <summary>
        /// Content is destroyed only after the slide-out finishes, and at that point the background
        /// stops catching clicks.
        /// </summary>
        private void HandleCloseTabSequenceEnd()
        {
            backgroundCanvasGroup.blocksRaycasts = false;
            if (_currentTabContent != null)
            {
                _currentTabContent.Destroy();
                _currentTabContent = null;
            }
        }

        /// <summary>
        /// Puts the active button directly above tabBackground so it draws over the panel. Buttons
        /// before it take their array index as sibling index, and buttons after it move to first
        /// sibling, behind everything. With no active button, every button takes its array index.
        /// </summary>
        private void UpdateTabButtonZOrder()
        {
            bool tabOnTop = false;
            for (int i = 0; i < tabButtons.Length; i++)
            {
                MapUITabButton tabButton = tabButtons[i];
                if (tabButton == _activeTabButton)
                {
                    tabButton.transform.SetSiblingIndex(tabBackground.transform.GetSiblingIndex() + 1);
                    tabOnTop = true;
                }
                else if (tabOnTop)
                {
                    tabButton.transform.SetAsFirstSibling();
                }
                else
                {
                    tabButton.transform.SetSiblingIndex(i);
                }
            }
        }

        /// <summary>
        /// Returns the first button whose tab matches, or null.
        /// </summary>
        private MapUITabButton GetTabButton(Tab tab)
        {
            MapUITabButton foundTabButton = null;
            for (int j = 0; j < tabButtons.Length; j++)
            {
                var tabButton = tabButtons[j];
                if (tabButton.tab == tab)
                {
                    foundTabButton = tabButton;
                    break;
                }
            }

            return foundTabButton;
        }

        private void HandleCollapseButton()
        {
            // Collapse acts like back: it defers to the open content, or asks to quit when there
            // is none.
            HandleBackButton();
        }

        private void HandleBackgroundButton()
        {
            HideTab();
        }

        private void HandleBackgroundHighlightButton()
        {
            if (_currentTabContent != null)
            {
                _currentTabContent.HandleBackgroundHighlightButton();
            }
        }

        private void ShowCurrentTabContent()
        {
            if (_activeTabButton != null)
            {
                LoadAndShowPage(_activeTabButton.tab);
            }
        }

        private void LoadAndShowPage(Tab tab)
        {
            var isStartupTab = tab == _startupTab;
            switch (tab)
            {
                case Tab.Settings:
                    _currentLoadTabRoutine =StartCoroutine(LoadAndShowPageRoutine<SettingsMapUITabRoot>(isStartupTab));
                    break;
                case Tab.Missions:
                    _currentLoadTabRoutine =StartCoroutine(LoadAndShowPageRoutine<MissionsMapUITabRoot>(isStartupTab));
                    break;
                case Tab.Extras:
                    _currentLoadTabRoutine =StartCoroutine(LoadAndShowPageRoutine<ExtrasMapUITabRoot>(isStartupTab));
                    break;
                default:
                    SBDebug.LogWarning("Tab content not supported for tab", tab.ToString());
                    break;
            }

            // Cleared after any load attempt, including an unsupported tab.
            _startupTab = Tab.None;
        }

        private IEnumerator LoadAndShowPageRoutine<TRoot>(bool isStartupTab) where TRoot : BaseMapUITabRoot
        {
            // Waits each frame until no instance of this tab root exists before loading another.
            while (SceneRoot.GetInstance<TRoot>() != null)
            {
                yield return null;
            }

            // Input is blocked only while the scene loads, with a token separate from
            // _blockInputToken.
            BlockInputToken blockInputToken = _blockInputEngine.LockInput("MapUI: Load tab page");

            var command = _commandFactory.Get<LoadSceneAdditiveCommand<TRoot>>();
            yield return command.ExecuteAsync();

            _blockInputEngine.UnlockInput(blockInputToken);

            _currentTabContent = command.LoadedSceneRoot.Content;
            _currentTabContent.Configure(this, isStartupTab);
            _currentTabContent.PlayShowAnimation();

            // The root object is destroyed and its scene unloaded only after the content has been
            // configured and shown.
            Destroy(command.LoadedSceneRoot.gameObject);
            yield return SceneManager.UnloadSceneAsync(command.LoadedScene);
        }

        private IEnumerator ShowTabRoutine(Tab tab, Action onTabLoaded = null)
        {
            // For the already-active tab, ShowTab starts no new load, so the previous routine is
            // kept for the wait below.
            if (_activeTabButton == null || _activeTabButton.tab != tab)
            {
                _currentLoadTabRoutine = null;
            }
            ShowTab(tab);
            // When the open sequence runs, loading starts from its callback, so this polls each
            // frame until LoadAndShowPage sets the routine.
            while (_currentLoadTabRoutine == null)
            {
                yield return null;
            }
            yield return _currentLoadTabRoutine;
            
            if (onTabLoaded != null)
            {
                onTabLoaded.Invoke();
            }
            
            // Once the page is ready, this also waits for the slide-in if it is still playing.
            if (_openTabSequence != null && _openTabSequence.IsPlaying())
            {
                yield return _openTabSequence.WaitForCompletion();
            }
        }

        /// <summary>
        /// Quits only when the dialog returns Quit; any other action leaves the game running.
        /// </summary>
        private IEnumerator QuitDialogRoutine()
        {
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<QuitDialogRoot, QuitDialogRoot.UserAction>>();
            yield return dialogCommand.ExecuteAsync();
            var action = dialogCommand.UserAction;
            if (action == QuitDialogRoot.UserAction.Quit)
            {
                _commandFactory.Get<QuitGameCommand>().Execute();
            }
        }

        private void BlockInput()
        {
            // Releases any held token first, so a restarted sequence holds only one lock.
            UnblockInput();
            _blockInputToken = GetBlockInputEngine().LockInput("MapUIRoot");
        }

        private void UnblockInput()
        {
            if (_blockInputToken != null)
            {
                GetBlockInputEngine().UnlockInput(_blockInputToken);
                _blockInputToken = null;
            }
        }

        private void HandleScreenSizeChanged()
        {
            StartCoroutine(HandleScreenTurnedRoutine());
        }

        /// <summary>
        /// Waits one frame after the size change, then resets the highlight and repositions the
        /// selected-mission highlight if mission content is open.
        /// </summary>
        private IEnumerator HandleScreenTurnedRoutine()
        {
            yield return null;
            GetHightlightPanel().Reset();
            MissionMapUITabContent missionContent = GetContent<MissionMapUITabContent>();
            if (missionContent)
            {
                missionContent.ReconfigureSelectedMissionHighlight();
            }
        }

        /// <summary>
        /// Calls to this method are omitted unless SPIRIT_BUBBLES_CI is defined, and its body is
        /// empty.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_HandlePresentationModeChange(bool presentationMode)
        {

        }

        /// <summary>
        /// None means no tab; Configure defaults to it so that no tab opens at startup.
        /// </summary>
        public enum Tab
        {
            None,
            Settings,
            Missions,
            Extras
        }
    }
}
