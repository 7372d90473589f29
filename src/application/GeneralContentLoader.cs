/*
 * Creates load operations for content shared by all cities. This covers level configs read as
 * bytes from Levels/{name}, multi-segment levels built from several such configs, Spine character
 * prefabs copied into the scene, and city scenes. Each public method wraps a private routine in a
 * ContentLoadOperation with the coroutine runner. Every routine yields one frame before its work,
 * then reports a result or null through the callback. ReadLevel can also be called directly, with
 * no frame's delay.
 */
using System;
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using fenlevio.worldhub;

namespace fenlevio.application
{
	/// <summary>
	/// Loads content every city shares: levels (bytes assets "Levels/name"), level segments,
	/// companion characters, city miniatures and city scenes.
	/// </summary>
	public class GeneralContentLoader : IGeneralContentLoader
	{
		public const string LEVELS_FOLDER = "Levels";
		public const string SPINE_CHARACTERS_FOLDER = "SpineCharacters";

		private readonly ICoroutineRunner _coroutineRunner;

		public GeneralContentLoader(ICoroutineRunner coroutineRunner)
		{
			_coroutineRunner = coroutineRunner;
		}

		public IAssetLoadOperation<CityMiniatureRoot> LoadMiniatureSceneOperation(string cityId)
		{
			// A miniature is loaded as a city scene under the fixed miniature scene name.
			return LoadCitySceneOperation<CityMiniatureRoot>(cityId, ContentConstants.CITY_MINIATURE_SCENE_NAME);
		}

		/// <summary>
		/// A live copy of the character's prefab, holding its SpineCharacterWrapper.
		/// </summary>
		public IAssetLoadOperation<SpineCharacterWrapper> LoadSpineCharacterOperation(string characterId, string prefabId)
		{
			return new ContentLoadOperation<SpineCharacterWrapper>(_coroutineRunner, onLoaded => LoadSpineCharacterRoutine(characterId, prefabId, onLoaded));
		}

		public IAssetLoadOperation<ILevelConfigByteDeserializer> LoadLevelSegmentsConfig(SegmentedLevelProperties properties)
		{
			return new ContentLoadOperation<ILevelConfigByteDeserializer>(_coroutineRunner, onLoaded => LoadLevelSegmentsRoutine(properties, onLoaded));
		}

		public IAssetLoadOperation<LevelConfigByteDeserializer> LoadLevelConfig(string levelName)
		{
			return new ContentLoadOperation<LevelConfigByteDeserializer>(_coroutineRunner, onLoaded => LoadLevelRoutine(levelName, onLoaded));
		}

		public IAssetLoadOperation<TSceneRoot> LoadCitySceneOperation<TSceneRoot>(string cityId, string sceneName) where TSceneRoot : SceneRoot
		{
			return new ContentLoadOperation<TSceneRoot>(_coroutineRunner, onLoaded => ContentScenes.LoadSceneRoutine(sceneName, onLoaded));
		}

		/// <summary>
		/// Null when the level is in no content on this device.
		/// </summary>
		public static LevelConfigByteDeserializer ReadLevel(string levelName)
		{
			byte[] bytes = ContentAssets.ReadBytes(null, LEVELS_FOLDER + "/" + levelName);
			if (bytes == null)
			{
				SBDebug.LogError("Level not found in content", levelName);
				return null;
			}
			return new LevelConfigByteDeserializer(bytes);
		}

		private static IEnumerator LoadLevelRoutine(string levelName, Action<LevelConfigByteDeserializer> onLoaded)
		{
			yield return null;
			onLoaded(ReadLevel(levelName));
		}

		private static IEnumerator LoadLevelSegmentsRoutine(SegmentedLevelProperties properties, Action<ILevelConfigByteDeserializer> onLoaded)
		{
			yield return null;
			// One slot per segment name. With zero names the array is empty and the loop is
			// skipped, so a segmented config is built at once.
			LevelConfigByteDeserializer[] segments = new LevelConfigByteDeserializer[properties.segmentNames.Length];
			for (int i = 0; i < segments.Length; i++)
			{
				segments[i] = ReadLevel(properties.segmentNames[i]);
				// All or nothing: the first missing segment ends the routine with a null result
				// and leaves properties.segmentDeserializers unchanged. ReadLevel has already
				// logged the missing name.
				if (segments[i] == null)
				{
					onLoaded(null);
					yield break;
				}
			}
			// The segments are stored on the properties before those are handed to the segmented
			// deserializer, which receives nothing else.
			properties.segmentDeserializers = segments;
			onLoaded(new SegmentedLevelConfigByteDeserializer(properties));
		}

		private static IEnumerator LoadSpineCharacterRoutine(string characterId, string prefabId, Action<SpineCharacterWrapper> onLoaded)
		{
			yield return null;
			// Loaded from SpineCharacters/{characterId}/{prefabId} under Resources.
			GameObject prefab = Resources.Load<GameObject>(SPINE_CHARACTERS_FOLDER + "/" + characterId + "/" + prefabId);
			if (prefab == null)
			{
				SBDebug.LogError("Spine character not found", characterId + "/" + prefabId);
				onLoaded(null);
				yield break;
			}
			GameObject character = UnityEngine.Object.Instantiate(prefab);
			// Instantiate appends "(Clone)" to the copy's name; this restores the plain prefab id.
			character.name = prefabId;
			SpineCharacterWrapper wrapper = character.GetComponent<SpineCharacterWrapper>();
			// A prefab without the wrapper still succeeds, because one is added to the new copy.
			if (wrapper == null)
			{
				wrapper = character.AddComponent<SpineCharacterWrapper>();
			}
			onLoaded(wrapper);
		}
	}
}
