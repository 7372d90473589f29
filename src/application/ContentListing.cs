/*
 * Serializable listing of content: cities, spine characters, hats, timed event types with their
 * theme names, and additional levels, exposed through IContentListing. The public fields hold the
 * serialized data. Every accessor except ListCityContent returns a stored list itself, so a caller
 * who edits the result edits the listing.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application {
	[Serializable]
	public class ContentListing : IContentListing {
		private static readonly Converter<CityContentListing, ICityContentListing> CastToICityContentListing =
			c => c; //< The City listing isn't a List<IContent> but a List<CityContentListing>, so this needs to be done
		public List<CityContentListing> cities = new List<CityContentListing>();
		public List<string> spineCharacters = new List<string>();
		public List<string> hats = new List<string>();

		public List<TimedEventConstants.Type> timedEventTypeList = new List<TimedEventConstants.Type>();

		/// <summary>
		/// Holds the theme names for one timed event type.
		/// </summary>
		[Serializable]
		public class TimedEventThemeListsEntry {
			public TimedEventConstants.Type timedEventType;
			public List<string> themeList = new List<string>();
		}

		public List<TimedEventThemeListsEntry> timedEventThemeLists = new List<TimedEventThemeListsEntry>();

		public List<string> additionalLevels = new List<string>();

		#region IContentListing implementation

		/// <summary>
		/// Builds a new list on each call, so adding to or removing from the result leaves cities
		/// unchanged.
		/// </summary>
		public List<ICityContentListing> ListCityContent () {
			return cities.ConvertAll(CastToICityContentListing);
		}

		public List<string> ListSpineCharacters () {
			return spineCharacters;
		}

		public List<string> ListHats () {
			return hats;
		}

		public List<TimedEventConstants.Type> ListTimedEventTypes () {
			return timedEventTypeList;
		}

		public List<string> ListTimedEventThemes (TimedEventConstants.Type timedEventType) {
			// Uses the first entry whose type matches. A type with no entry makes Find return
			// null, and reading themeList then throws NullReferenceException.
			return timedEventThemeLists.Find (e => e.timedEventType == timedEventType).themeList;
		}

		public List<string> ListAdditionalLevels () {
			return additionalLevels;
		}

		#endregion
	}
}
