/*
 * Builds load operations for timed event content of four kinds: treasure hunt, offer, survival and
 * competition. Description configs are ScriptableObject assets read from Resources. Their path is
 * made of the event type, a folder and a fixed file name. Scenes go through ContentScenes under a
 * name made of an id and a constant. Each public method returns a ContentLoadOperation that holds
 * the shared coroutine runner and a routine that reports the loaded asset through a callback.
 */
using System;
using System.Collections;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
	/// <summary>
	/// Timed event content: description configs (Resources "TimedEvents/&lt;type&gt;/..." assets)
	/// and the event scenes.
	/// </summary>
	public class TimedEventContentLoader : ITimedEventContentLoader
	{
		private const string TIMED_EVENTS_FOLDER = "TimedEvents";
		private const string GENERAL_FOLDER = "General";
		private const string DESCRIPTION_CONFIG = "DescriptionConfig";

		/// <summary>
		/// Handed to every load operation so its routine can be run as a coroutine; the class keeps
		/// no other state.
		/// </summary>
		private readonly ICoroutineRunner _coroutineRunner;

		public TimedEventContentLoader(ICoroutineRunner coroutineRunner)
		{
			_coroutineRunner = coroutineRunner;
		}

		public IAssetLoadOperation<TimedEventBasicThemeDescriptionConfig> LoadTimedEventBasicThemeDescriptionConfig(TimedEventConstants.Type timedEventType, string timedEventContentId)
		{
			return LoadConfig<TimedEventBasicThemeDescriptionConfig>(timedEventType, timedEventContentId);
		}

		/// <summary>
		/// The scene name is the content id followed by the treasure hunt level scene suffix; the
		/// event type does not enter the name.
		/// </summary>
		public IAssetLoadOperation<BackgroundSceneRoot> LoadLevelBackgroundScene(TimedEventConstants.Type timedEventType, string timedEventContentId)
		{
			return LoadScene<BackgroundSceneRoot>(timedEventContentId + ContentConstants.TIMED_EVENT_TREASURE_HUNT_LEVEL_SCENE_NAME);
		}

		public IAssetLoadOperation<TimedEventTreasureHuntDescriptionConfig> LoadTreasureHuntGeneralDescriptionConfig()
		{
			return LoadConfig<TimedEventTreasureHuntDescriptionConfig>(TimedEventConstants.Type.TreasureHunt, GENERAL_FOLDER);
		}

		public IAssetLoadOperation<TreasureHuntOverviewBackgroundRoot> LoadTreasureHuntOverviewBackgroundScene(string timedEventContentId)
		{
			return LoadScene<TreasureHuntOverviewBackgroundRoot>(timedEventContentId + ContentConstants.TIMED_EVENT_TREASURE_HUNT_OVERVIEW_SCENE_NAME);
		}

		public IAssetLoadOperation<TimedEventTreasureHuntThemeDescriptionConfig> LoadTreasureHuntThemeDescriptionConfig(string timedEventThemeId)
		{
			return LoadConfig<TimedEventTreasureHuntThemeDescriptionConfig>(TimedEventConstants.Type.TreasureHunt, timedEventThemeId);
		}

		public IAssetLoadOperation<TimedEventOfferGeneralDescriptionConfig> LoadOfferGeneralDescriptionConfig()
		{
			return LoadConfig<TimedEventOfferGeneralDescriptionConfig>(TimedEventConstants.Type.Offer, GENERAL_FOLDER);
		}

		public IAssetLoadOperation<TimedEventOfferThemeDescriptionConfig> LoadOfferThemeDescriptionConfig(string timedEventThemeId)
		{
			return LoadConfig<TimedEventOfferThemeDescriptionConfig>(TimedEventConstants.Type.Offer, timedEventThemeId);
		}

		public IAssetLoadOperation<TimedEventSurvivalGeneralDescriptionConfig> LoadSurvivalGeneralDescriptionConfig()
		{
			return LoadConfig<TimedEventSurvivalGeneralDescriptionConfig>(TimedEventConstants.Type.Survival, GENERAL_FOLDER);
		}

		public IAssetLoadOperation<TimedEventSurvivalThemeDescriptionConfig> LoadSurvivalThemeDescriptionConfig(string timedEventThemeId)
		{
			return LoadConfig<TimedEventSurvivalThemeDescriptionConfig>(TimedEventConstants.Type.Survival, timedEventThemeId);
		}

		/// <summary>
		/// The stage enters the name as its numeric value, so stage values must match the digits at
		/// the end of the scene names.
		/// </summary>
		public IAssetLoadOperation<TimedEventSurvivalOverviewBackgroundRoot> LoadSurvivalOverviewBackgroundScene(string timedEventThemeId, TimedEventConstants.SurvivalStage stage)
		{
			return LoadScene<TimedEventSurvivalOverviewBackgroundRoot>(timedEventThemeId + ContentConstants.TIMED_EVENT_SURVIVAL_OVERVIEW_FOLDER_NAME + (int)stage);
		}

		public IAssetLoadOperation<BackgroundSceneRoot> LoadSurvivalLevelBackgroundScene(string timedEventThemeId, TimedEventConstants.SurvivalStage stage)
		{
			return LoadScene<BackgroundSceneRoot>(timedEventThemeId + ContentConstants.TIMED_EVENT_SURVIVAL_LEVEL_BACKGROUND_SUFFIX + (int)stage);
		}

		public IAssetLoadOperation<TimedEventSurvivalTutorialAnimationRoot> LoadSurvivalTutorialAnimationScene()
		{
			return LoadScene<TimedEventSurvivalTutorialAnimationRoot>(ContentConstants.TIMED_EVENT_SURVIVAL_TUTORIAL_ANIMATION_SCENE_NAME);
		}

		public IAssetLoadOperation<TimedEventCompetitionThemeDescriptionConfig> LoadCompetitionThemeDescriptionConfig(string timedEventThemeId)
		{
			return LoadConfig<TimedEventCompetitionThemeDescriptionConfig>(TimedEventConstants.Type.Competition, timedEventThemeId);
		}

		public IAssetLoadOperation<TimedEventCompetitionGeneralDescriptionConfig> LoadCompetitionGeneralDescriptionConfig(string timedEventThemeId)
		{
			// Competition general configs sit one folder deeper, with one folder per theme: for
			// theme "t1" the path is TimedEvents/Competition/General/t1/DescriptionConfig.
			return LoadConfig<TimedEventCompetitionGeneralDescriptionConfig>(TimedEventConstants.Type.Competition, GENERAL_FOLDER + "/" + timedEventThemeId);
		}

		private IAssetLoadOperation<T> LoadConfig<T>(TimedEventConstants.Type timedEventType, string folder) where T : ScriptableObject
		{
			// The enum is written as its member name, so TreasureHunt with folder General gives
			// TimedEvents/TreasureHunt/General/DescriptionConfig. The path has no file extension,
			// because Resources paths take none.
			string path = TIMED_EVENTS_FOLDER + "/" + timedEventType + "/" + folder + "/" + DESCRIPTION_CONFIG;
			// The lambda captures the finished path; the operation calls it with its own callback
			// to get the routine.
			return new ContentLoadOperation<T>(_coroutineRunner, onLoaded => LoadResourceRoutine(path, onLoaded));
		}

		private IAssetLoadOperation<T> LoadScene<T>(string sceneName) where T : SceneRoot
		{
			return new ContentLoadOperation<T>(_coroutineRunner, onLoaded => ContentScenes.LoadSceneRoutine(sceneName, onLoaded));
		}

		private static IEnumerator LoadResourceRoutine<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
		{
			// Resources.LoadAsync does not throw on a missing path; the request then finishes with
			// no asset.
			ResourceRequest request = Resources.LoadAsync<T>(path);
			yield return request;
			// The as-cast yields null both when nothing was found and when the asset is of another
			// type, so the callback must cope with null.
			onLoaded(request.asset as T);
		}
	}
}
