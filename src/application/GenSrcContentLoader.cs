/*
 * Creates load operations for generated-city content: a scene, one full-size building sprite, and
 * two id-to-sprite tables of miniature buildings and bases. The sprites come from Resources under
 * the GenSrc folder. Each public method hands the coroutine runner and a routine factory to a
 * ContentLoadOperation, and the routine passes its result to the callback the factory receives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Content of the generated cities: their scenes and building art (Resources "GenSrc/...").
	/// </summary>
	public class GenSrcContentLoader : IGenSrcContentLoader
	{
		private const string GEN_SRC_FOLDER = "GenSrc";
		private const string BUILDINGS_FOLDER = "Buildings";
		private const string MINI_BUILDINGS_FOLDER = "MiniBuildings";
		private const string MINI_BASES_FOLDER = "MiniBases";

		private readonly ICoroutineRunner _coroutineRunner;

		public GenSrcContentLoader(ICoroutineRunner coroutineRunner)
		{
			_coroutineRunner = coroutineRunner;
		}

		public IAssetLoadOperation<TSceneRoot> LoadSceneOperation<TSceneRoot>(string sceneName, List<string> dependencyNames) where TSceneRoot : SceneRoot
		{
			return new ContentLoadOperation<TSceneRoot>(_coroutineRunner, onLoaded => ContentScenes.LoadSceneRoutine(sceneName, onLoaded));
		}

		public IAssetLoadOperation<Sprite> LoadBuildingSprite(string buildingId)
		{
			return new ContentLoadOperation<Sprite>(_coroutineRunner, onLoaded => LoadSpriteRoutine(GEN_SRC_FOLDER + "/" + BUILDINGS_FOLDER + "/" + buildingId, onLoaded));
		}

		/// <summary>
		/// The miniature of every building the generator may pick, by building id.
		/// </summary>
		public IAssetLoadOperation<Dictionary<string, Sprite>> LoadMiniBuildings()
		{
			// The id list is built when the operation is created, in this order: monuments, then
			// restaurants, then water buildings. An id that appears in more than one list is
			// loaded only once by the routine.
			List<string> ids = new List<string>(GeneratorSourceData.monuments);
			ids.AddRange(GeneratorSourceData.restaurants);
			ids.AddRange(GeneratorSourceData.waterBuildings);
			return new ContentLoadOperation<Dictionary<string, Sprite>>(_coroutineRunner, onLoaded => LoadSpritesRoutine(MINI_BUILDINGS_FOLDER, ids, onLoaded));
		}

		/// <summary>
		/// The miniature base of every theme, by theme name, and the water base.
		/// </summary>
		public IAssetLoadOperation<Dictionary<string, Sprite>> LoadMiniBases()
		{
			List<string> ids = new List<string>(GeneratorSourceData.themeNames);
			ids.Add(ContentConstants.WATER);
			return new ContentLoadOperation<Dictionary<string, Sprite>>(_coroutineRunner, onLoaded => LoadSpritesRoutine(MINI_BASES_FOLDER, ids, onLoaded));
		}

		private static IEnumerator LoadSpriteRoutine(string path, Action<Sprite> onLoaded)
		{
			ResourceRequest request = Resources.LoadAsync<Sprite>(path);
			yield return request;
			// The cast gives null when nothing is at the path or the asset is not a sprite, and
			// that null goes to the callback.
			onLoaded(request.asset as Sprite);
		}

		private static IEnumerator LoadSpritesRoutine(string folder, List<string> ids, Action<Dictionary<string, Sprite>> onLoaded)
		{
			// Ordinal keys, so ids match case-sensitively, exactly as they are listed.
			Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>(StringComparer.Ordinal);
			foreach (string id in ids)
			{
				// Repeated ids are skipped. A missing asset is still stored as a null value, so
				// every listed id becomes a key.
				if (!sprites.ContainsKey(id))
				{
					// The path is GenSrc/{folder}/{id}, for example GenSrc/MiniBases/{theme name}.
					sprites[id] = Resources.Load<Sprite>(GEN_SRC_FOLDER + "/" + folder + "/" + id);
				}
			}
			// Every sprite is loaded synchronously in the routine's first step; this yield only
			// delays the callback by a frame.
			yield return null;
			onLoaded(sprites);
		}
	}
}
