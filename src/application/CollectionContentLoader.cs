/*
 * Builds load operations for collection set sprites read from Resources. Each public method wraps
 * a loading coroutine in a ContentLoadOperation, which starts it on the injected coroutine runner
 * as soon as the operation is made. The coroutine passes its sprite or dictionary back through the
 * callback that fills the operation's result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Collection set art (Resources "Collections/&lt;setId&gt;/..."), from the collection sets
	/// package.
	/// </summary>
	public class CollectionContentLoader : ICollectionContentLoader
	{
		private const string COLLECTIONS_FOLDER = "Collections";
		private const string SET_SPRITE = "Set";
		private const string SET_ICON = "Icon";

		private readonly ICoroutineRunner _coroutineRunner;

		public CollectionContentLoader(ICoroutineRunner coroutineRunner)
		{
			_coroutineRunner = coroutineRunner;
		}

		public IAssetLoadOperation<Sprite> LoadCollectionSetSpriteOperation(string collectionSetId)
		{
			return new ContentLoadOperation<Sprite>(_coroutineRunner, onLoaded => LoadSpriteRoutine(SpritePath(collectionSetId, SET_SPRITE), onLoaded));
		}

		public IAssetLoadOperation<Sprite> LoadCollectionSetIconOperation(string collectionSetId)
		{
			return new ContentLoadOperation<Sprite>(_coroutineRunner, onLoaded => LoadSpriteRoutine(SpritePath(collectionSetId, SET_ICON), onLoaded));
		}

		public IAssetLoadOperation<Dictionary<string, Sprite>> LoadCollectionIconsListOperation(List<string> collectionSetIds)
		{
			return new ContentLoadOperation<Dictionary<string, Sprite>>(_coroutineRunner, onLoaded => LoadIconsRoutine(collectionSetIds, onLoaded));
		}

		private static string SpritePath(string collectionSetId, string name)
		{
			// For set "a" with SET_ICON this gives "Collections/a/Icon".
			return COLLECTIONS_FOLDER + "/" + collectionSetId + "/" + name;
		}

		private static IEnumerator LoadSpriteRoutine(string path, Action<Sprite> onLoaded)
		{
			ResourceRequest request = Resources.LoadAsync<Sprite>(path);
			yield return request;
			// A sprite that is not found reaches the callback as null; the load does not fail.
			onLoaded(request.asset as Sprite);
		}

		private static IEnumerator LoadIconsRoutine(List<string> collectionSetIds, Action<Dictionary<string, Sprite>> onLoaded)
		{
			Dictionary<string, Sprite> icons = new Dictionary<string, Sprite>(StringComparer.Ordinal);
			// Icons load one after another, each awaited before the next. An empty list gives an
			// empty dictionary, a missing icon is stored as null under its id, and a repeated id
			// keeps the last load.
			foreach (string collectionSetId in collectionSetIds)
			{
				ResourceRequest request = Resources.LoadAsync<Sprite>(SpritePath(collectionSetId, SET_ICON));
				yield return request;
				icons[collectionSetId] = request.asset as Sprite;
			}
			onLoaded(icons);
		}
	}
}
