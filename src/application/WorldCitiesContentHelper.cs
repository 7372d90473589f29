/*
 * Answers city queries by combining the cities in the content listing with generated content for
 * indices the listing lacks. A lookup by id first searches the listing, then falls back to an
 * index derived from the id. Index bounds are fixed values from 1 to 999.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application {
	public class WorldCitiesContentHelper {
		private readonly IContentListing _contentListing;

		/// <summary>
		/// With LAST_CITY_WITH_REAL_CONTENT at 19, the derived constants below are 20, 22 and 23.
		/// </summary>
		public const int LAST_CITY_WITH_REAL_CONTENT = 19;
		public const int FIRST_GEN_SRC_CITY = LAST_CITY_WITH_REAL_CONTENT + 1;
		public const int FIRST_CITY_WITH_GENERATED_LEVEL_CONTENT = LAST_CITY_WITH_REAL_CONTENT + 3;
		public const int FIRST_CITY_WITH_SEGMENTED_LEVELS_AFTER_EASE_IN = LAST_CITY_WITH_REAL_CONTENT + 4;

		public WorldCitiesContentHelper (IContentListing contentListing) {
			_contentListing = contentListing;
		}

		/// <summary>
		/// Maps each listed city to its id, keeping listing order.
		/// </summary>
		private static readonly Converter<ICityContentListing, string> CastToWorldCityConfigAndGetCityId = city => city.GetWorldCityConfig ().cityId;
		public List<string> GetCityIdsWithRealContent () {
			return _contentListing.ListCityContent ().ConvertAll (CastToWorldCityConfigAndGetCityId);
		}

		/// <summary>
		/// Searches the listing by cityIndex on every call. When nothing matches, a new
		/// GeneratedCityContentListing is built, so repeated calls for an unlisted index return
		/// distinct objects.
		/// </summary>
		public ICityContentListing GetCityContentForIndex (int cityIndex) {
			ICityContentListing cityContent =
				_contentListing.ListCityContent ().Find (c => c.GetWorldCityConfig ().cityIndex == cityIndex);
			if (cityContent == null) {
				cityContent = new GeneratedCityContentListing (cityIndex);
			}
			return cityContent;
		}

		/// <summary>
		/// An id absent from the listing becomes an index via
		/// GeneratorConstants.GenCityIndexFromId. That index is then resolved by
		/// GetCityContentForIndex, which may still find a listed city with it.
		/// </summary>
		public ICityContentListing GetCityContentForId (string cityId) {
			ICityContentListing cityContent =
				_contentListing.ListCityContent ().Find (c => c.GetWorldCityConfig ().cityId == cityId);
			if (cityContent == null) {
				int cityIndex = GeneratorConstants.GenCityIndexFromId (cityId);
				cityContent = GetCityContentForIndex (cityIndex);
			}
			return cityContent;
		}

		/// <summary>
		/// The indices of the cities the content listing holds.
		/// </summary>
		public List<int> GetCityIndices () {
			return _contentListing.ListCityContent ().ConvertAll (city => city.GetWorldCityConfig ().cityIndex);
		}

		private static readonly Converter<ICityContentListing, WorldCityConfig> CastToWorldCityConfig = city => city.GetWorldCityConfig ();
		public List<WorldCityConfig> GetWorldCityConfigs () {
			return _contentListing.ListCityContent ().ConvertAll (CastToWorldCityConfig);
		}

		/// <summary>
		/// True only for 999, the value GetLastCityIndex returns.
		/// </summary>
		public bool IsLastCity (int city) {
			return city == GetLastCityIndex ();
		}

		public int GetFirstCityIndex () {
			return 1;
		}

		/// <summary>
		/// Returns the constant 19, whatever the listing actually contains.
		/// </summary>
		public int GetLastCityWithRealContentIndex () {
			return LAST_CITY_WITH_REAL_CONTENT;
		}

		public int GetLastCityIndex () {
			return 999;
		}
	}
}
