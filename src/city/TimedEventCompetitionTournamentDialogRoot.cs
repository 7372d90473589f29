/*
 * Shows the competition tournament leaderboard in a modal dialog with a themed sky, cloud and
 * ground backdrop. Configure fills the header labels and starts a timer coroutine that dismisses
 * the dialog with TimedOut once the event expires. Opening fades in the loading group, then a
 * coroutine locks input, loads the theme and general configs in turn, applies their sprites,
 * reloads the table and scrolls to the player. Only then does it play the list reveal, which
 * CreateOpenSequence built and paused, with an optional overtake animation and a play-button slide
 * appended before input is unlocked. The class is also the table's data source: the first and last
 * rows are padding cells, and each row between them maps to listItems[row - 1].
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TimedEventCompetitionTournamentDialogRoot : AnimatedModalSceneRoot<TimedEventCompetitionTournamentDialogRoot.UserAction>, ITableViewDataSource
    {
        // Inspector
        public TableView                                listTableView;
        public TimedEventCompetitionTournamentListCell  listItemPrefab;
        public TimedEventCompetitionTournamentListPadding listPaddingPrefab;
        public Image                                    backgroundSky;
        public Button                                   closeButton;
        public Button                                   playButton;
        public Button                                   infoButton;
        public UISpinner                                loadingSpinner;
        public Image                                    banner;
        public Image                                    eventIcon;
        public Image                                    resourceIcon;
        public TextMeshProUGUI                          rankLabel;
        public TextMeshProUGUI                          timerLabel;
        public TextMeshProUGUI                          headerLabel;
        public TextMeshProUGUI                          resourceLabel;
        public Image                                    ground;
        public Image                                    cloud1;
        public Image                                    cloud2;
        public Image                                    cloud3;
        public Image                                    leftRope;
        public Image                                    rightrope;
        public Transform                                topArea;
        public Transform                                bottomArea;
        public CanvasGroup                              loadingCanvasGroup;
        public CanvasGroup                              listCanvasGroup;
        public CanvasGroup                              playButtonCanvasGroup;

        // Injection
        [Inject]
        protected ContentService                        _contentService;
        [Inject]
        protected TimedEventsContentModel               _timedEventsContentModel;
        [Inject]
        protected IDateTimeService                      _dateTimeService;
        [Inject]
        protected IImageCacheService                    _imageCacheService;
        [Inject]
        protected CommandFactory                        _commandFactory;

        // Data
        public struct Configuration
        {
            /// <summary>
            /// One leaderboard entry. isPlayer and fbUserId decide which picture, frame, balloon
            /// and banner the cell shows.
            /// </summary>
            public class ListItemData
            {
                public string name;
                public int    competitionResourceAmount;
                public bool   isPlayer;
                public string userId;
                public string fbUserId;
            }

            public CompetitionTimedEvent    timedEvent;
            public List<ListItemData>       listItems;
            /// <summary>
            /// Zero-based position of the player in listItems. The rank label shows playerIndex +
            /// 1, so index 3 shows rank 4.
            /// </summary>
            public int                      playerIndex;
            /// <summary>
            /// How many ranks the player climbed. Only a value above zero appends the overtake
            /// animation.
            /// </summary>
            public int                      overtakingDelta;
            public int                      playerCompetitionResourceAmount;
        }

        private Configuration _configuration;
        private TimedEventCompetitionGeneralDescriptionConfig _generalDescriptionConfig;
        private TimedEventCompetitionThemeDescriptionConfig _themeDescriptionConfig;
        /// <summary>
        /// Built paused in CreateOpenSequence, then extended and played by
        /// LoadAssetsAndOpenDialogRoutine once the assets are in place.
        /// </summary>
        private Sequence _showListSequence;
        /// <summary>
        /// A copy of the input-lock token, so OnDestroy can release the lock if the object dies
        /// while loading is still running.
        /// </summary>
        private BlockInputToken _lockInputToken;
        private bool _isInputLocked;

        public enum UserAction
        {
            None,
            Play,
            Close,
            TimedOut,
        }

        /// <summary>
        /// Don't forget to make the list item prefab inactive in the inspector!
        /// Otherwise we will see it until the first item is loaded and instantiated.
        /// </summary>
        public void Configure(Configuration configuration)
        {
            // The prefabs only serve as templates for Instantiate. Each clone is activated when it
            // is created.
            listItemPrefab.gameObject.SetActive(false);
            listPaddingPrefab.gameObject.SetActive(false);

            _configuration = configuration;

            rankLabel.text = L.Format(LocaKeys.GENERAL_rank_label, L.FormatNumber(_configuration.playerIndex + 1));
            headerLabel.text = LocalizationHelpers.GetTimedEventOverviewTitle(_configuration.timedEvent.config.contentId);
            resourceLabel.text = L.Format(LocaKeys.GENERAL_x_label, L.FormatNumber(_configuration.playerCompetitionResourceAmount));
            StartCoroutine(UpdateTimerRoutine());
        }

        #region ITableViewDataSource

        public int GetNumberOfRowsForTableView(TableView tableView)
        {
            // With 10 entries the table has 12 rows: row 0 and row 11 are padding, and rows 1 to
            // 10 show entries 0 to 9.
            return _configuration.listItems.Count + 2; // +2 for padding cells
        }

        public float GetHeightForRowInTableView(TableView tableView, int row)
        {
            return IsRowPadding(tableView, row) ? listPaddingPrefab.GetHeight() : listItemPrefab.GetHeight();
        }

        public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
        {
            if (IsRowPadding(tableView, row))
            {
                // Padding cells are reused from the table's pool under their own reuse identifier.
                // A new one is instantiated only when none is free.
                TimedEventCompetitionTournamentListPadding listPadding = tableView.GetReusableCell(listPaddingPrefab.reuseIdentifier) as TimedEventCompetitionTournamentListPadding;

                if (listPadding == null)
                {
                    listPadding = Instantiate(listPaddingPrefab);
                    listPadding.gameObject.SetActive(true);
                }

                return listPadding;
            }
            else
            {
                // The top padding row shifts every entry down by one, so row 1 shows listItems[0].
                int listIndex = row - 1; // -1 for padding cell
                TimedEventCompetitionTournamentListCell cell = tableView.GetReusableCell(listItemPrefab.reuseIdentifier) as TimedEventCompetitionTournamentListCell;

                if (cell == null)
                {
                    cell = Instantiate(listItemPrefab);
                    cell.gameObject.SetActive(true);
                }

                // Before the general config has loaded, cells come back unconfigured. The
                // ReloadData call made after loading fills them in.
                if (_generalDescriptionConfig != null && listIndex < _configuration.listItems.Count)
                {
                    // The rank comes from the list position, so entry 0 is shown as rank 1 and
                    // gets the reward tier of rank 1.
                    int displayRank = listIndex + 1;
                    cell.fbProfilePicture.Configure(_imageCacheService);
                    cell.Configure(_configuration.timedEvent, displayRank, _configuration.listItems[listIndex], _generalDescriptionConfig, _themeDescriptionConfig);
                }

                return cell;
            }
        }

        #endregion

        #region AnimatedModalSceneRoot

        protected override bool HandleBackButton()
        {
            // The back button dismisses with Close, the same result as the close button.
            Dismiss(UserAction.Close);
            return true;
        }

        /// <summary>
        /// The returned sequence fades the loading group in from alpha 0 over 0.1s, then starts
        /// asset loading. The list reveal is kept paused until loading ends, and its final callback
        /// hides the loading group.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            // Simplified animation, since all assets are loaded afterwards anyway (except for the backgroundSky, since we don't know the theme id at that point).
            _showListSequence = TweenFactory.UISequence()
                                            .Insert(0.0f, backgroundSky.DOFade(1.0f, duration: 0.2f))
                                            .Insert(0.1f, cloud1.DOFade(1.0f, duration: 0.2f))
                                            .Insert(0.1f, cloud2.DOFade(1.0f, duration: 0.2f))
                                            .Insert(0.1f, cloud3.DOFade(1.0f, duration: 0.2f))
                                            .Insert(0.1f, cloud1.transform.DOLocalMove(new Vector3(-300f, -500f), 0.3f).From(true))
                                            .Insert(0.1f, cloud2.transform.DOLocalMove(new Vector3(300f, -500f), 0.3f).From(true))
                                            .Insert(0.1f, cloud3.transform.DOLocalMove(new Vector3(-300f, -500f), 0.3f).From(true))
                                            .Insert(0.2f, ground.DOFade(1.0f, duration: 0.2f))
                                            .Insert(0.2f, ground.transform.DOLocalMoveY(-500f, 0.3f).From(true))
                                            .Insert(0.3f, canvasGroup.DOFade(0.0f, duration: 0.3f).From())
                                            .Insert(0.3f, topArea.DOLocalMoveY(-100f, 0.3f).From(true))
                                            .Insert(0.3f, leftRope.transform.DOLocalMoveY(-100f, 0.3f).From(true))
                                            .Insert(0.3f, rightrope.transform.DOLocalMoveY(-100f, 0.3f).From(true))
                                            .Insert(0.3f, bottomArea.DOLocalMoveY(-100f, 0.3f).From(true))
                                            .Insert(0.4f, listCanvasGroup.DOFade(0.0f, duration: 0.3f).From())
                                            .Insert(0.4f, listCanvasGroup.transform.DOLocalMoveY(-100f, 0.3f).From(true))
                                            .AppendCallback(() =>
                                            {
                                                loadingCanvasGroup.gameObject.SetActive(false);
                                            })
                                            .Pause();

            return TweenFactory.UISequence()
                               .Append(loadingCanvasGroup.DOFade(0.0f, duration: 0.1f).From())
                               .AppendCallback(StartLoadAssetsAndOpenDialogRoutine);
        }

        /// <summary>
        /// Adds 0.2s fades to zero for the backdrop images at the start of the base close sequence.
        /// </summary>
        protected override Sequence CreateCloseSequence()
        {
            Sequence sequence = base.CreateCloseSequence();

            sequence.Insert(0.0f, backgroundSky.DOFade(0.0f, duration: 0.2f));
            sequence.Insert(0.0f, cloud1.DOFade(0.0f, duration: 0.2f));
            sequence.Insert(0.0f, cloud2.DOFade(0.0f, duration: 0.2f));
            sequence.Insert(0.0f, cloud3.DOFade(0.0f, duration: 0.2f));
            sequence.Insert(0.0f, ground.DOFade(0.0f, duration: 0.2f));

            return sequence;
        }

        #endregion

        #region UnityEngine.MonoBehaviour

        /// <summary>
        /// Sets the table data source before any rows are requested. The backdrop images start
        /// fully transparent so the open sequence can fade them up to alpha 1.
        /// </summary>
        protected override void HandleAwake()
        {
            base.HandleAwake();
            listTableView.dataSource = this;

            Color transparentWhite = new Color(1.0f, 1.0f, 1.0f, 0.0f);

            backgroundSky.color = transparentWhite;
            cloud1.color = transparentWhite;
            cloud2.color = transparentWhite;
            cloud3.color = transparentWhite;
            ground.color = transparentWhite;
        }

        protected void Start()
        {
            closeButton.AddClickListener(HandleCloseButton);
            playButton.AddClickListener(HandlePlayButton);
            infoButton.AddClickListener(HandleInfoButton);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_isInputLocked)
            {
                _isInputLocked = false;
                _blockInputEngine.UnlockInput(_lockInputToken);
            }
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Polls server time every 0.25s, refreshes the countdown and dismisses with TimedOut once
        /// the event reports it has expired. The loop never exits on its own.
        /// </summary>
        private IEnumerator UpdateTimerRoutine()
        {
            ReusableWaitForSecondsRealtime waitTime = new ReusableWaitForSecondsRealtime(0.25f);

            while (true)
            {
                System.DateTime serverTime = _dateTimeService.Now(DateTimeType.Server);
                TimeSpan timeLeft = _configuration.timedEvent.TimeLeft(serverTime);
                timerLabel.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);

                if (_configuration.timedEvent.IsExpired(serverTime))
                {
                    Dismiss(UserAction.TimedOut);
                }

                yield return waitTime;
            }
        }

        private void StartLoadAssetsAndOpenDialogRoutine()
        {
            StartCoroutine(LoadAssetsAndOpenDialogRoutine());
        }

        private IEnumerator LoadAssetsAndOpenDialogRoutine()
        {
            // Input stays locked for the whole load and reveal, so Play, Close and Info can't be
            // pressed before the list is shown.
            BlockInputToken lockInputToken = _blockInputEngine.LockInput("Load and open tournament HSL");
            _lockInputToken = lockInputToken;
            _isInputLocked = true;

            // The theme config is loaded first because it supplies the backdrop sprites, which are
            // applied as soon as it arrives.
            var loadThemeOperation = _contentService.GetTimedEventContentLoader().LoadCompetitionThemeDescriptionConfig(_configuration.timedEvent.config.contentId);
            yield return loadThemeOperation.Await();
            _themeDescriptionConfig = loadThemeOperation.GetResult();
            backgroundSky.sprite = _themeDescriptionConfig.sky;
            cloud1.sprite = _themeDescriptionConfig.cloud1;
            cloud2.sprite = _themeDescriptionConfig.cloud2;
            cloud3.sprite = _themeDescriptionConfig.cloud3;
            ground.sprite = _themeDescriptionConfig.ground;
            banner.sprite = _themeDescriptionConfig.listBanner;

            var loadGeneralOperation = _contentService.GetTimedEventContentLoader().LoadCompetitionGeneralDescriptionConfig(_configuration.timedEvent.config.contentId);
            yield return loadGeneralOperation.Await();
            // Once this is set, GetCellForRowInTableView starts configuring cells. The theme
            // config is already set by this point, so cells get both configs.
            _generalDescriptionConfig = loadGeneralOperation.GetResult();
            resourceIcon.sprite = _generalDescriptionConfig.resourceSprite;

            TimedEventBasicThemeDescriptionConfig basicThemeConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(_configuration.timedEvent.Type, _configuration.timedEvent.config.contentId);
            eventIcon.sprite = basicThemeConfig.roundIcon;

            // The reload has to come after both configs are assigned, or the cells stay empty.
            listTableView.ReloadData();
            ScrollToPlayer();
            // Waiting one frame lets the table lay out its cells, so that CreateOvertakeAnimation
            // can find them with GetCellAtRow.
            yield return null; // wait for the list to update

            if (_configuration.overtakingDelta > 0)
            {
                _showListSequence.Append(CreateOvertakeAnimation());
            }

            // The play button slides up from 500 units below its position with an overshooting
            // ease, after the list and any overtake animation.
            _showListSequence.Append(playButtonCanvasGroup.transform.DOLocalMoveY(-500f, 0.3f).From(true).SetEase(Ease.OutBack));

            yield return _showListSequence.Play().WaitForCompletion();

            loadingSpinner.gameObject.SetActive(false);
            // The flag is cleared before unlocking so OnDestroy won't unlock the same token a
            // second time.
            _isInputLocked = false;
            _blockInputEngine.UnlockInput(lockInputToken);
        }

        private void HandlePlayButton()
        {
            Dismiss(UserAction.Play);
        }

        private void HandleCloseButton()
        {
            Dismiss(UserAction.Close);
        }

        private void HandleInfoButton()
        {
            ShowModalDialogCommand<TimedEventCompetitionHowToPlayDialogRoot> cmd = _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionHowToPlayDialogRoot>>();
            // Opens the how-to-play dialog for this event on its HowToCompete page.
            cmd.ExecuteAsync((TimedEventCompetitionHowToPlayDialogRoot root) => root.Configure(_configuration.timedEvent, TimedEventCompetitionHowToPlayDialogRoot.Tutorial.HowToCompete),
                             null);
        }

        #endregion

        #region Scroll and Animations

        private void ScrollToPlayer()
        {
            // Scrolls to the table row two positions above the player's index, clamped at 0.
            // Because row = index + 1, playerIndex 5 gives row 3, which shows entry 2. That leaves
            // one entry above the player's previous neighbour in view. playerIndex 0 or 1 scrolls
            // to the top padding row.
            listTableView.scrollY = listTableView.GetScrollYForRow(Mathf.Max(_configuration.playerIndex - 2, 0), true);
        }

        /// <summary>
        /// All animations are inserted at time 0 so they run together. For example, with
        /// playerIndex 2 and overtakingDelta 3, entry 2 rises from three rows below while entries
        /// 3, 4 and 5 play the overtaken animation.
        /// </summary>
        private Tween CreateOvertakeAnimation()
        {
            Sequence sequence = TweenFactory.UISequence();

            for (int i = 0; i < _configuration.listItems.Count; i++)
            {
                int rank = i + 1;

                // Entry i sits in row i + 1 because of the top padding row. Rows for which the
                // table returns no list cell are skipped.
                TimedEventCompetitionTournamentListCell cell = listTableView.GetCellAtRow(rank) as TimedEventCompetitionTournamentListCell;

                if (cell != null)
                {
                    if (i == _configuration.playerIndex)
                    {
                        sequence.Insert(0.0f, cell.CreateOvertakeFromLastRankAnimation(_configuration.overtakingDelta));
                    }
                    else if (i > _configuration.playerIndex && i <= _configuration.playerIndex + _configuration.overtakingDelta)
                    {
                        sequence.Insert(0.0f, cell.CreateOvertakenAnimation());
                    }
                }
            }

            return sequence;
        }

        private bool IsRowPadding(TableView tableView, int row)
        {
            // The first and last rows of the table are padding. Everything between them is an
            // entry.
            return row == 0 || row == GetNumberOfRowsForTableView(tableView) - 1;
        }

        #endregion
    }
}
