/*
 * Serves as the entry point for content. Init reads the content listing through ContentAssets and
 * builds one loader per content kind, all sharing the injected coroutine runner; the getters hand
 * out those loaders, so Init must run before any of them. The current city is held as a
 * CityContentLoader, which SelectCity replaces only when the id changes. A package counts as
 * present when it ships with the app or the CDN service reports it, and the download markers ask
 * the CDN only for packages missing by that test; hats go through the raw content service instead.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using fenlevio.city.config;

namespace fenlevio.application
{
	/// <summary>
	/// What content exists (the content listing, asset "ContentListing"),
	/// which city is current, the loaders for each kind of content, and whether a package is on
	/// the device or still to download. Packages shipped with the app are always there; the others
	/// come through the CDN service. Hats come as raw content.
	/// </summary>
	public class ContentService : IInjectable
	{
		private const string CONTENT_LISTING_PATH = "ContentListing";

		[Inject]
		protected ICoroutineRunner _coroutineRunner;

		[Inject]
		protected ICDNService _cdnService;

		[Inject]
		protected IRawContentService _rawContentService;

		/// <summary>
		/// This starts as an empty listing, so the List methods still have an object to ask when
		/// Init finds no listing.
		/// </summary>
		private IContentListing _contentListing = new ContentListing();
		private WorldCitiesContentHelper _worldCities;
		private GeneralContentLoader _generalContentLoader;
		private TimedEventContentLoader _timedEventContentLoader;
		private CharacterCustomizationContentLoader _characterCustomizationContentLoader;
		private CollectionContentLoader _collectionContentLoader;
		private GenSrcContentLoader _genSrcContentLoader;
		private CityContentLoader _currentCityContentLoader;

		public void Init()
		{
			// Stored as its wrapper asset's serialized fields: { "contentListing": { ... } }.
			JObject wrapper = ContentAssets.ReadJson<JObject>(null, CONTENT_LISTING_PATH);
			JToken listing = wrapper != null ? wrapper["contentListing"] : null;
			// A missing wrapper, a missing key or a non-object value all go to the error branch
			// and keep the empty listing.
			if (listing != null && listing.Type == JTokenType.Object)
			{
				_contentListing = listing.ToObject<ContentListing>();
			}
			else
			{
				SBDebug.LogError("No content listing", CONTENT_LISTING_PATH);
			}
			// The world cities helper is built only after the listing is settled, so it sees
			// either the parsed listing or the empty one.
			_worldCities = new WorldCitiesContentHelper(_contentListing);
			_generalContentLoader = new GeneralContentLoader(_coroutineRunner);
			_timedEventContentLoader = new TimedEventContentLoader(_coroutineRunner);
			_characterCustomizationContentLoader = new CharacterCustomizationContentLoader(_rawContentService, _coroutineRunner);
			_collectionContentLoader = new CollectionContentLoader(_coroutineRunner);
			_genSrcContentLoader = new GenSrcContentLoader(_coroutineRunner);
		}

		public WorldCitiesContentHelper GetWorldCities()
		{
			return _worldCities;
		}

		public List<ICityContentListing> ListCityContent()
		{
			return _contentListing.ListCityContent();
		}

		public List<string> ListAdditionalLevels()
		{
			return _contentListing.ListAdditionalLevels();
		}

		public List<TimedEventConstants.Type> ListTimedEventTypes()
		{
			return _contentListing.ListTimedEventTypes();
		}

		public List<string> ListTimedEventThemes(TimedEventConstants.Type timedEventType)
		{
			return _contentListing.ListTimedEventThemes(timedEventType);
		}

		public List<string> ListSpineCharacters()
		{
			return _contentListing.ListSpineCharacters();
		}

		/// <summary>
		/// Makes the city current at once; callers that yield the returned coroutine go on a frame
		/// later, when the city's scenes may be loaded.
		/// </summary>
		public Coroutine SelectCity(string cityId)
		{
			// Selecting the same city again keeps its loader and its cached city config; a
			// different id builds a fresh loader and drops the old cache.
			if (_currentCityContentLoader == null || _currentCityContentLoader.CityId != cityId)
			{
				SBDebug.AddBreadcrumb("Select city content " + cityId);
				_currentCityContentLoader = new CityContentLoader(cityId, _generalContentLoader);
			}
			// A new coroutine is started on every call, even when the city did not change.
			return _coroutineRunner.StartRoutine(NextFrame());
		}

		public ICityContentListing GetCurrentCityContent()
		{
			// This is null until SelectCity has run.
			return _currentCityContentLoader == null ? null : _worldCities.GetCityContentForId(_currentCityContentLoader.CityId);
		}

		public CityConfig GetCurrentCityConfig()
		{
			return _currentCityContentLoader == null ? null : _currentCityContentLoader.GetCityConfig();
		}

		public CityConfig GetCityConfig(int cityIndex)
		{
			// The index goes through the world cities helper to an id. For the current city the
			// loader's cached config is reused; any other city's config is read anew on each call
			// and not cached.
			string cityId = _worldCities.GetCityContentForIndex(cityIndex).GetWorldCityConfig().cityId;
			if (_currentCityContentLoader != null && _currentCityContentLoader.CityId == cityId)
			{
				return _currentCityContentLoader.GetCityConfig();
			}
			return new CityContentLoader(cityId, _generalContentLoader).GetCityConfig();
		}

		public CityContentLoader GetCurrentCityContentLoader()
		{
			return _currentCityContentLoader;
		}

		public GeneralContentLoader GetGeneralContentLoader()
		{
			return _generalContentLoader;
		}

		public ITimedEventContentLoader GetTimedEventContentLoader()
		{
			return _timedEventContentLoader;
		}

		public ICharacterCustomizationContentLoader GetCharacterCustomizationContentLoader()
		{
			return _characterCustomizationContentLoader;
		}

		public ICollectionContentLoader GetCollectionContentLoader()
		{
			return _collectionContentLoader;
		}

		public IGenSrcContentLoader GetGenSrcContentLoader()
		{
			return _genSrcContentLoader;
		}

		public bool HasCityAvailable(string cityId)
		{
			return HasPackageAvailable(GetPackageNameForCity(cityId));
		}

		public bool HasCityMiniatureAvailable(string cityId)
		{
			return HasPackageAvailable(ContentConstants.GetPackageNameForCityMiniature(cityId));
		}

		public bool HasGenSrcMiniaturesAvailable()
		{
			return HasPackageAvailable(ContentConstants.GEN_SRC_WORLD_HUB_PACKAGE);
		}

		public bool HasHatsAvailable()
		{
			// Both hat groups must be ready; one without the other counts as unavailable.
			return _rawContentService.IsAssetGroupReady(RawContentConstants.HATS) && _rawContentService.IsAssetGroupReady(RawContentConstants.HATS_UI);
		}

		public bool HasCollectionsAvailable()
		{
			return HasPackageAvailable(ContentConstants.COLLECTION_SET_PACKAGE);
		}

		public bool HasTimedEventGeneralContentAvailable(TimedEventConstants.Type timedEventType)
		{
			return HasPackageAvailable(ContentConstants.GetPackageNameForTimedEventGeneral(timedEventType));
		}

		public bool HasTimedEventThemeContentAvailable(TimedEventConstants.Type timedEventType, string timedEventContentId)
		{
			return HasPackageAvailable(ContentConstants.GetPackageNameForTimedEventTheme(timedEventType, timedEventContentId));
		}

		public void MarkCityForDownload(string cityId)
		{
			// The city's own content gets the highest priority of these markers; generator
			// miniatures and collections get the lowest.
			MarkForDownload(GetPackageNameForCity(cityId), CDNService.DownloadPriority.High);
		}

		public void MarkCityMiniatureForDownload(string cityId)
		{
			MarkForDownload(ContentConstants.GetPackageNameForCityMiniature(cityId), CDNService.DownloadPriority.Normal);
		}

		public void MarkGenSrcForDownload()
		{
			MarkForDownload(ContentConstants.GEN_SRC_PACKAGE, CDNService.DownloadPriority.Normal);
		}

		public void MarkGenSrcMiniaturesForDownload()
		{
			MarkForDownload(ContentConstants.GEN_SRC_WORLD_HUB_PACKAGE, CDNService.DownloadPriority.Low);
		}

		public void MarkHatsForDownload()
		{
			// Hats skip the availability test, and both groups are requested on every call.
			_rawContentService.RequestAssetGroup(RawContentConstants.HATS);
			_rawContentService.RequestAssetGroup(RawContentConstants.HATS_UI);
		}

		public void MarkCollectionsForDownload()
		{
			MarkForDownload(ContentConstants.COLLECTION_SET_PACKAGE, CDNService.DownloadPriority.Low);
		}

		public void MarkTimedEventGeneralContentForDownload(TimedEventConstants.Type timedEventType)
		{
			MarkForDownload(ContentConstants.GetPackageNameForTimedEventGeneral(timedEventType), CDNService.DownloadPriority.Normal);
		}

		public void MarkTimedEventThemeContentForDownload(TimedEventConstants.Type timedEventType, string timedEventContentId)
		{
			MarkForDownload(ContentConstants.GetPackageNameForTimedEventTheme(timedEventType, timedEventContentId), CDNService.DownloadPriority.Normal);
		}

		/// <summary>
		/// Generated cities share the generator's package; the others have a package each.
		/// </summary>
		private string GetPackageNameForCity(string cityId)
		{
			ICityContentListing cityContent = _worldCities.GetCityContentForId(cityId);
			// Every city listed as generated maps to the one generator package. Marking two
			// generated cities therefore requests the same package, and a single download makes
			// all of them available.
			return cityContent is GeneratedCityContentListing
				? ContentConstants.GEN_SRC_PACKAGE
				: ContentConstants.GetPackageNameForCity(cityId);
		}

		private bool HasPackageAvailable(string packageName)
		{
			// Bundled packages are checked first, so the CDN service is never asked about them.
			return ContentConstants.GetBundledPackages().Contains(packageName) || _cdnService.HasPackageAvailable(packageName);
		}

		private void MarkForDownload(string packageName, CDNService.DownloadPriority priority)
		{
			// Packages that are bundled or already downloaded are not marked again.
			if (!HasPackageAvailable(packageName))
			{
				_cdnService.MarkPackageForDownload(packageName, priority);
			}
		}

		private static IEnumerator NextFrame()
		{
			// This yields a single frame, so the caller of SelectCity resumes on the next frame.
			yield return null;
		}
	}
}
