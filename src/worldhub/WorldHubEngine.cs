/*
 * Builds the world hub's horizontally paged list. Each city, or group of cities, becomes a page
 * that is added to _pages and to the pagination component together with a matching dot, so list
 * index and page index stay aligned. Cities from index 20 upward are grouped twelve to a
 * GenSrcCitiesPage, which is nested inside a wrapper WorldHubMiniaturePage. Lookups by city use
 * arithmetic for those grouped cities and a search of _pages for the rest. All page selections and
 * the home button funnel into one signal carrying a city index.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.worldhub
{
	public class WorldHubEngine : MonoBehaviour, IWorldHubEngine
	{
		public RectTransform content;
		public WorldHubMiniaturePage pagePrefab;
		public CityMiniatureContainer lockedMiniature;
		public CityMiniatureContainer comingSoonMiniature;
		public CityMiniatureContainer missingMiniaturePlaceholder;
		public CityMiniatureSharedImages sharedImagesHolder;
		public Pagination pagination;
		public WorldHubCityBadgesPanel badgesPanel;
		public UnityEngine.UI.Button homeButton;
		public GenSrcCitiesPage genSrcPagePrefab;

		/// <summary>
		/// Cities per GenSrc page; GetPageIndex and GetGenSrcPage divide by it.
		/// </summary>
		public const int MINIATURES_PER_PAGE = 12;

		/// <summary>
		/// Kept in the same order as the pages added to pagination, so an index here is a
		/// pagination page index.
		/// </summary>
		private List<WorldHubMiniaturePage> _pages = new List<WorldHubMiniaturePage>();
		/// <summary>
		/// Kept in creation order; GetGenSrcPage assumes the first one holds city 20.
		/// </summary>
		private List<GenSrcCitiesPage> _genSrcCitiesPages = new List<GenSrcCitiesPage>();

		private readonly ButtonSignal<int> _miniatureSelectedSignal = new ButtonSignal<int>();


		private void Awake()
		{

			// The templates stay inactive; each clone is activated explicitly after it is
			// instantiated.
			pagePrefab.gameObject.SetActive(false);
			genSrcPagePrefab.gameObject.SetActive(false);
		}

		public ButtonSignal<int> MiniatureSelectedSignal { get { return _miniatureSelectedSignal; } }

		public void RecalculatePageLayout()
		{
			for (int i = 0; i < _pages.Count; i++)
			{
				pagination.CalculatePagePosition(_pages[i].transform, i + 1); // 1-based page index in calculation
			}

			pagination.ScrollToCurrentPageNoAnimation();
		}

		public void ConfigureUI(int currentCity, int citiesUnlocked, int lastCityWithRealContent)
		{
			homeButton.AddClickListener(() => _miniatureSelectedSignal.Dispatch(currentCity));
		}

		public void AddMiniature(WorldhubAddMiniatureData addMiniatureData, PaginationDotState state)
		{
			// If the data carries no miniature, the page keeps its spinning dots until
			// HandleMiniatureLoaded supplies one by city id.
			WorldHubMiniaturePage page = Instantiate<WorldHubMiniaturePage>(pagePrefab);
			page.gameObject.SetActive(true);
			page.Setup(pagination, addMiniatureData);

			if (addMiniatureData.cityMiniature != null)
			{
				addMiniatureData.cityMiniature.PopulateSharedImages(sharedImagesHolder);
				page.AddMiniature(addMiniatureData.cityMiniature);
			}

			page.citySelectedSignal.AddListener((int cityIndex) => _miniatureSelectedSignal.Dispatch(cityIndex));
			_pages.Add(page);
			pagination.AddPage(page.transform);
			pagination.dots.AddDot(state);
		}

		/// <summary>
		/// Adds up to twelve cities from startCity and stops before the first city above
		/// lastCityUnlockedFromTime, appending a coming-soon tile in its place. With startCity 20
		/// and lastCityUnlockedFromTime 25, cities 20 to 25 are added and the loop breaks at 26.
		/// The dot is ComingSoon if that break happened, otherwise Locked when no city counted as
		/// unlocked, otherwise Available.
		/// </summary>
		public void AddGenSrcPage(int startCity, int citiesUnlocked, int lastCityUnlockedFromTime, IUserProgressReadonly userProgress)
		{
			int currentCity = userProgress.GetWorldProgress().GetCurrentCity();
			GenSrcCitiesPage genSrcPage = Instantiate<GenSrcCitiesPage>(genSrcPagePrefab);
			PaginationDotState dotState = PaginationDotState.Available;

			genSrcPage.gameObject.SetActive(true);
			bool comingSoonMiniatureAdded = false;
			bool oneCityIsUnlocked = false;
			for (int i = 0; i < MINIATURES_PER_PAGE; i++)
			{
				int cityIndex = startCity + i;
				if (cityIndex > lastCityUnlockedFromTime)
				{
					comingSoonMiniatureAdded = true;
					break;
				}

				if (!oneCityIsUnlocked)
				{
					// Latches: once one city counts as unlocked, the flag stays true.
					oneCityIsUnlocked = (cityIndex < citiesUnlocked);
				}

				bool isCurrentCity = (currentCity == cityIndex);
				bool isLocked = (cityIndex > citiesUnlocked);

				// Locked cities show zero progress, and their progress data is not read.
				int progress = 0;
				if (!isLocked)
				{
					IMissionsProgressReadonly missionsProgress = userProgress.GetCityProgress(cityIndex).GetMissionsProgress();
					progress = CalculateGenSrcProgressPercent(missionsProgress);
				}

				genSrcPage.AddMiniature(cityIndex, isLocked, isCurrentCity, progress);
			}

			if (!oneCityIsUnlocked)
			{
				dotState = PaginationDotState.Locked;
			}

			if (comingSoonMiniatureAdded)
			{
				genSrcPage.AddComingSoonMiniature();
				dotState = PaginationDotState.ComingSoon;
			}

			genSrcPage.miniatureSelectedSignal.AddListener((int cityIndex) => _miniatureSelectedSignal.Dispatch(cityIndex));

			// connect with a page so that pagination and such work.
			WorldHubMiniaturePage hubPage = Instantiate<WorldHubMiniaturePage>(pagePrefab);
			// The GenSrc page lives under the wrapper's unlocked-miniature anchor, so it scrolls
			// with the wrapper.
			genSrcPage.transform.SetParent(hubPage.cityMiniatureUnlockedPositionForBadges, false);

			hubPage.gameObject.SetActive(true);
			hubPage.button.gameObject.SetActive(false);
			hubPage.nameLabel.gameObject.SetActive(false);
			hubPage.downloadInfoPanel.SetupWithCDNPackageName("gen_src");
			// The wrapper gets city -1, so searches of _pages by a real city index skip it, and
			// GetCurrentCity returns -1 while it is the current page.
			hubPage.city = -1;
			genSrcPage.parentPage = hubPage;

			_pages.Add(hubPage);
			pagination.AddPage(hubPage.transform);
			pagination.dots.AddDot(dotState);

			_genSrcCitiesPages.Add(genSrcPage);
		}

		/// <summary>
		/// The collected count of each badge type that counts as full credit for that type in
		/// GenSrc progress.
		/// </summary>
		private static readonly Dictionary<CityBadge.Type, float> _goalsForBadgesInGenSrc = new Dictionary<CityBadge.Type, float>() {
			{CityBadge.Type.BeatAllTier1, 60f},
			{CityBadge.Type.BeatAllTier2, 60f},
			{CityBadge.Type.BeatAllTier3, 60f},
			{CityBadge.Type.BuildAllBuildings, 10f},
			{CityBadge.Type.UpgradeAllFactories, 3f},
			{CityBadge.Type.DoAllTrades, 6f},
		};

		/// <summary>
		/// Averages each badge type's collected-to-goal ratio and floors the resulting percentage.
		/// Counts of 30, 60, 60, 5, 3 and 0 give 0.5+1+1+0.5+1+0 = 4, and 4*100/6 = 66.67 becomes
		/// 66. Ratios are not clamped, so a count above its goal adds more than 1.
		/// </summary>
		private static int CalculateGenSrcProgressPercent(IMissionsProgressReadonly missionsProgress)
		{
			float currentCumulatedProgress = 0;
			foreach (var goalAndBadgeType in _goalsForBadgesInGenSrc)
			{
				int badgeCollectedCount = missionsProgress.GetCityBadgeProgress(goalAndBadgeType.Key).GetLastSeenCollected();
				float progressForGoalType = badgeCollectedCount / goalAndBadgeType.Value;
				currentCumulatedProgress += progressForGoalType;
			}

			var progressValue = Mathf.FloorToInt(currentCumulatedProgress * 100 / _goalsForBadgesInGenSrc.Count);
			return progressValue;
		}

		/// <summary>
		/// Only cities on a built GenSrc page can be hidden; any other city logs an error and
		/// nothing changes.
		/// </summary>
		public void HideBeforeReveal(int city)
		{
			GenSrcCitiesPage genSrcPage = GetGenSrcPage(city);
			if (!genSrcPage)
			{
				SBDebug.LogError("Cannot hide before reveal of " + city + ". Page not found.");
				return;
			}

			genSrcPage.HideBeforeReveal(city);
		}

		public void AnimateReveal(int city)
		{
			GenSrcCitiesPage genSrcPage = GetGenSrcPage(city);
			if (!genSrcPage)
			{
				SBDebug.LogError("Cannot animate reveal of " + city + ". Page not found.");
				return;
			}

			genSrcPage.AnimateReveal(city);
		}

		public void AddLockedMiniature(WorldCityConfig worldCityConfig)
		{
			// The locked template is cloned, so this can be called once per locked city.
			var lockedMiniatureContainer = Instantiate<CityMiniatureContainer>(lockedMiniature);
			lockedMiniatureContainer.gameObject.SetActive(true);
			AddMiniature(new WorldhubAddMiniatureData()
			{
				isInteractable = false,
				isDownloadable = false,
				cityMiniature = lockedMiniatureContainer,
				worldCityConfig = worldCityConfig,
				cityBadges = null,
			}, PaginationDotState.Locked);
		}

		public void AddComingSoonMiniature()
		{
			// The scene instance itself is used rather than a clone, and the field is cleared
			// afterwards, so a second call throws here.
			if (comingSoonMiniature == null)
			{
				throw new UnityException("comingSoonMiniature is null");
			}

			comingSoonMiniature.gameObject.SetActive(true);
			// Its city index equals the page index the new page is about to take.
			WorldCityConfig worldCityConfig = new WorldCityConfig()
			{
				cityId = "ZZ_COMING_SOON",
				cityIndex = _pages.Count,
				cityLocaKey = string.Empty,
			};

			AddMiniature(new WorldhubAddMiniatureData()
			{
				isInteractable = false,
				isDownloadable = false,
				cityMiniature = comingSoonMiniature,
				worldCityConfig = worldCityConfig,
				cityBadges = null,
			}, PaginationDotState.ComingSoon);

			// the miniature has already been added in the AddMiniature call
			comingSoonMiniature = null;
		}

		public void HandleMiniatureLoaded(string cityId, CityMiniatureContainer cityMiniature)
		{
			cityMiniature.PopulateSharedImages(sharedImagesHolder);
			// Matches pages by city id; if no page has that id, the miniature is left as it is,
			// although its shared images have already been populated.
			WorldHubMiniaturePage page = _pages.Find((WorldHubMiniaturePage p) => (p.cityId == cityId));
			if (page != null)
			{
				cityMiniature.gameObject.SetActive(true);
				page.AddMiniature(cityMiniature);
			}
		}

		public void PopulateGenSrcMiniatures(Dictionary<string, Sprite> miniBuildings, Dictionary<string, Sprite> miniBases)
		{
			for (int i = 0; i < _genSrcCitiesPages.Count; i++)
			{
				var page = _genSrcCitiesPages[i];
				page.PopulateMiniatures(miniBuildings, miniBases);
				// Hides the wrapper's loading dots once the GenSrc sprites are in.
				if (page.parentPage)
				{
					page.parentPage.spinningDots.gameObject.SetActive(false);
				}
			}
		}

		public float TimeToScroll(int currentCity, int destinationCity)
		{
			int currentPageIndex = GetPageIndex(currentCity);
			int destinationPageIndex = GetPageIndex(destinationCity);
			// Half a second per page crossed, capped at five seconds: going from page 2 to page 9
			// takes 3.5 s, while page 2 to page 15 would take 6.5 s and is cut to 5.
			float timeToSnap = 0.5f * Mathf.Abs(destinationPageIndex - currentPageIndex);
			if (timeToSnap > 5f)
			{
				timeToSnap = 5f;
			}

			return timeToSnap;
		}

		public Coroutine ScrollToMiniature(int city, float snapTimeOverride)
		{
			int pageIndex = GetPageIndex(city);
			// -1 means no page holds the city, and the caller then gets a null coroutine.
			if (pageIndex != -1)
			{
				return pagination.ScrollToPage(pageIndex, snapTimeOverride);
			}

			return null;
		}

		public void ScrollToMiniatureNoAnimation(int city)
		{
			int pageIndex = GetPageIndex(city);
			if (pageIndex != -1)
			{
				pagination.ScrollToPageNoAnimation(pageIndex);
			}
		}

		public void SetCurrentCityInNavigation(int city)
		{
			int pageIndex = GetPageIndex(city);
			if (pageIndex != -1)
			{
				pagination.SetCurrentCityInNavigation(pageIndex);
			}
		}

		public RectTransform RectTransformOfMiniature(int city)
		{
			GenSrcCitiesPage genSrcPage = GetGenSrcPage(city);
			if (genSrcPage != null)
			{
				return genSrcPage.GetTransformOfMiniature(city);
			}

			WorldHubMiniaturePage page = _pages.Find((WorldHubMiniaturePage p) => (p.city == city));
			if (page != null)
			{
				if (page.miniatureContainerTransform != null)
				{
					return page.miniatureContainerTransform;
				}

				return page.transform as RectTransform;
			}

			return null;
		}

		public int GetCurrentCity()
		{
			// Relies on pagination's current page indexing _pages directly.
			int pageIndex = pagination.GetCurrentPage();
			return _pages[pageIndex].city;
		}

		public WorldhubAddMiniatureData GetMiniatureData(int pageIndex)
		{
			// Out-of-range indices return the default value.
			WorldhubAddMiniatureData addMiniatureData = default(WorldhubAddMiniatureData);
			if (pageIndex >= 0 && pageIndex < _pages.Count)
			{
				addMiniatureData = _pages[pageIndex].miniatureData;
			}
			return addMiniatureData;
		}

		public void ConfigureBadgesPanel()
		{
			badgesPanel.Configure(this);
		}

		/// <summary>
		/// Cities from 20 up are placed arithmetically, with the first GenSrc wrapper at page index
		/// 19; for example, city 33 gives 19 + 13/12 = 20. Other cities are looked up in _pages,
		/// which gives -1 if none matches.
		/// </summary>
		private int GetPageIndex(int city)
		{
			int gensrcStartCity = 20;
			if (city >= gensrcStartCity)
			{
				// get the page index of this city. Starts at 20.
				int index = gensrcStartCity - 1 + (city - gensrcStartCity) / MINIATURES_PER_PAGE;
				return index;
			}

			// non-gensrc cities are held in the pages list, so find the index of the page with that city
			return _pages.FindIndex((WorldHubMiniaturePage p) => (p.city == city));
		}

		private GenSrcCitiesPage GetGenSrcPage(int city)
		{
			int gensrcStartCity = 20;
			if (city >= gensrcStartCity)
			{
				// get the page index from the city index
				int index = ((city - gensrcStartCity) / MINIATURES_PER_PAGE);
				if (index >= 0 && index < _genSrcCitiesPages.Count)
				{
					return _genSrcCitiesPages[index];
				}
			}

			return null; // not a valid GenSrc cities page
		}
	}

	/// <summary>
	/// A single hub page with a name label, a select button, a download panel and a miniature whose
	/// folding animation follows the scroll position.
	/// </summary>
	public class WorldHubMiniaturePage : MonoBehaviour
	{
		[HideInInspector]
		public int city;
		[HideInInspector]
		public string cityId;
		public TMPro.TextMeshProUGUI nameLabel;
		public UnityEngine.UI.Button button;
		public CityDownloadInfoPanel downloadInfoPanel;
		public RectTransform cityMiniatureUnlockedPositionForBadges;
		public RectTransform cityMiniatureLockedPositionForBadges;
		public RectTransform nameLabelPositionForBadges;
		public GameObject spinningDots;

		public Alsanor.Signals.Signal<int> citySelectedSignal = new Alsanor.Signals.Signal<int>();

		[HideInInspector]
		public RectTransform miniatureContainerTransform;

		[HideInInspector]
		public WorldhubAddMiniatureData miniatureData;

		private CityMiniatureSpriteAnimation _animation;
		/// <summary>
		/// Starts at -1 so the first sample at 0 always runs.
		/// </summary>
		private float _prevSampleTime = -1;

		public void Setup(Pagination pagination, WorldhubAddMiniatureData addMiniatureData)
		{
			miniatureData = addMiniatureData;

			WorldCityConfig config = addMiniatureData.worldCityConfig;
			city = config.cityIndex;
			cityId = config.cityId;
			SetupName(config);

			button.interactable = addMiniatureData.isInteractable;
			// The download panel is shown only for interactable pages.
			downloadInfoPanel.gameObject.SetActive(addMiniatureData.isInteractable);

			// Each page listens to scroll progress and samples its animation and darkening by its
			// distance from the view. At page float 2.5, a page with city 3 gets |3.5 - 3| = 0.5.
			pagination.CurrentPageIndexSignal.AddListener((float currentPageIndexFloat) =>
			{
				if (_animation != null)
				{
					// offset and normalize pageIndexFloat so that it's from 0.0 at the city's page to 1.0 at the adjacent page
					float actualIndexFloat = currentPageIndexFloat + 1;
					var pageIndexNormalized = Mathf.Abs(actualIndexFloat - city);
					SampleAnimationAtTime(pageIndexNormalized);
					downloadInfoPanel.SampleDarkenAtTime(pageIndexNormalized);

				}
			});

			SetupDownloadInfoPanel(addMiniatureData);
			spinningDots.SetActive(true);
			button.AddClickListener(() => citySelectedSignal.Dispatch(addMiniatureData.cityIndex));
		}

		private void SetupName(WorldCityConfig cityConfig)
		{
			string worldNameString = string.Empty;
			if (!string.IsNullOrEmpty(cityConfig.cityLocaKey))
			{
				worldNameString = L.Format(cityConfig.cityLocaKey);
			}

			nameLabel.text = worldNameString;

			// The label is moved to the badge-layout anchor whatever its content.
			nameLabel.transform.position = nameLabelPositionForBadges.position;
		}

		private void SetupDownloadInfoPanel(WorldhubAddMiniatureData addMiniatureData)
		{
			// A CDN package is set only when the page is both downloadable and interactable.
			if (addMiniatureData.isDownloadable && addMiniatureData.isInteractable)
			{
				string cityId = addMiniatureData.worldCityConfig.cityId;
				string packageName = ContentConstants.GetPackageNameForCity(cityId);
				downloadInfoPanel.SetupWithCDNPackageName(packageName);
			}
		}

		private void SampleAnimationAtTime(float t)
		{
			// Skips repeated times and distances beyond one page, so only pages within a page of
			// the view animate.
			if ((t != _prevSampleTime) && (t <= 1))
			{
				_animation.SampleAtTime(t);
				_prevSampleTime = t;
			}
		}

		/// <summary>
		/// Must follow Setup, because placement reads the miniatureData set there.
		/// </summary>
		public void AddMiniature(CityMiniatureContainer miniatureContainer)
		{
			spinningDots.SetActive(false);
			miniatureContainerTransform = miniatureContainer.transform as RectTransform;
			miniatureContainerTransform.SetParent(transform, false);
			// Placed first so it draws behind the page's other children.
			miniatureContainerTransform.SetAsFirstSibling();

			_animation = miniatureContainer.foldingAnimation;
			if (_animation != null)
			{
				_animation.Init();
				SampleAnimationAtTime(0);
			}
			// Interactable pages put the miniature at the unlocked anchor; all others use the
			// locked anchor.
			miniatureContainerTransform.position = this.miniatureData.isInteractable ? cityMiniatureUnlockedPositionForBadges.position : cityMiniatureLockedPositionForBadges.position;
		}
	}
}
