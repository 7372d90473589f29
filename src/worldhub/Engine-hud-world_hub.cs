using UnityEngine;
using UnityEngine.UI;
using Alsanor.Foundation;
using UnityEngine.Events;
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.worldhub
{
	/// <summary> Defines the protocol which any Worldhub engine needs to implement</summary>
	public interface IWorldHubEngine : IBaseEngine
    {
		/// <summary> Returns a <see cref="ButtonSignal&lt;int&gt;"/> (transition trigger to switch to the miniature's city) for each miniature</summary>
		ButtonSignal<int> MiniatureSelectedSignal { get;}

		/// <summary>
		/// Call this after adding or removing miniatures so the pages are laid out again.
		/// </summary>
		void RecalculatePageLayout ();
		/// <summary>
		/// Takes the current city, the number of cities unlocked and the last city with real
		/// content.
		/// </summary>
		void ConfigureUI (int currentCity, int citiesUnlocked, int lastCityWithRealContent);
		/// <summary>
		/// Pass a state that agrees with the isInteractable and isDownloadable flags in the data.
		/// </summary>
		void AddMiniature (WorldhubAddMiniatureData addMiniatureData, PaginationDotState state);
		void AddLockedMiniature (WorldCityConfig worldCityConfig);
		void AddComingSoonMiniature ();
		/// <summary>
		/// Miniatures load asynchronously; this fits a loaded miniature to its city by city id.
		/// </summary>
		void HandleMiniatureLoaded (string cityId, CityMiniatureContainer cityMiniature);
		void PopulateGenSrcMiniatures (Dictionary<string,Sprite> miniBuildings, Dictionary<string,Sprite> miniBases);
		/// <summary>
		/// Returns how long the scroll between the two cities takes, so a caller can time other
		/// animations.
		/// </summary>
		float TimeToScroll (int currentCity, int destinationCity);
		/// <summary>
		/// A snapTimeOverride value takes the place of the default snap time.
		/// </summary>
		Coroutine ScrollToMiniature (int city, float snapTimeOverride);
		void ScrollToMiniatureNoAnimation (int city);
		void SetCurrentCityInNavigation (int city);
		RectTransform RectTransformOfMiniature (int city);
		int GetCurrentCity ();
		/// <summary>
		/// The index here is a page index, not a city index.
		/// </summary>
		WorldhubAddMiniatureData GetMiniatureData(int pageIndex);
		void ConfigureBadgesPanel();
		/// <summary>
		/// lastCityUnlockedFromTime is separate from citiesUnlocked, so a city can be unlocked by
		/// time as well.
		/// </summary>
		void AddGenSrcPage(int startCity, int citiesUnlocked, int lastCityUnlockedFromTime, IUserProgressReadonly userProgress);
		/// <summary>
		/// Call HideBeforeReveal for a city before AnimateReveal, so the reveal starts from a
		/// hidden state.
		/// </summary>
		void HideBeforeReveal(int city);
		void AnimateReveal(int city);
    }
	
	/// <summary> Defines the state for the miniatures that are shown for Gen-Src cities</summary>
	public enum GenSrcCityMiniatureState {
		/// <summary> The miniature belongs to a city, indicating that it isn't reachable yet</summary>
		Locked,
		/// <summary> The miniature belongs to a city, that is available but no the user isn't currently in</summary>
		Available,
		/// <summary> The miniature belongs to a city that the user currently plays in</summary>
		Current,
	}
}
