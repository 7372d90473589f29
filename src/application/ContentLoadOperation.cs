using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// A content load running on the coroutine runner from the moment it is made; Await may be
	/// yielded any number of times, and GetResult is the loaded asset (null when it failed).
	/// </summary>
	public class ContentLoadOperation<T> : IAssetLoadOperation<T>
	{
		private readonly ICoroutineRunner _coroutineRunner;
		private bool _isDone;
		private T _result;

		public ContentLoadOperation(ICoroutineRunner coroutineRunner, Func<Action<T>, IEnumerator> load)
		{
			_coroutineRunner = coroutineRunner;
			_coroutineRunner.StartRoutine(Run(load));
		}

		public Coroutine Await()
		{
			return _coroutineRunner.StartRoutine(AwaitRoutine());
		}

		public T GetResult()
		{
			return _result;
		}

		private IEnumerator Run(Func<Action<T>, IEnumerator> load)
		{
			yield return load(result => _result = result);
			_isDone = true;
		}

		private IEnumerator AwaitRoutine()
		{
			while (!_isDone)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Content scenes (city maps, miniatures, backgrounds, timed event scenes): loaded additively
	/// by name. Scenes are shared by content of the same kind, so a content id without a scene of
	/// its own loads the scene named after its root type (BackgroundSceneRoot: "BackgroundScene").
	/// </summary>
	public static class ContentScenes
	{
		private const string SCENE_ROOT_SUFFIX = "Root";

		public static IEnumerator LoadSceneRoutine<TSceneRoot>(string sceneName, Action<TSceneRoot> onLoaded) where TSceneRoot : SceneRoot
		{
			AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			if (operation == null)
			{
				string typeName = typeof(TSceneRoot).Name;
				sceneName = typeName.EndsWith(SCENE_ROOT_SUFFIX) ? typeName.Substring(0, typeName.Length - SCENE_ROOT_SUFFIX.Length) : typeName;
				operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			}
			if (operation == null)
			{
				SBDebug.LogError("Content scene not found", sceneName);
				onLoaded(null);
				yield break;
			}
			yield return operation;

			TSceneRoot root = null;
			Scene scene = SceneManager.GetSceneByName(sceneName);
			if (scene.IsValid())
			{
				foreach (GameObject rootObject in scene.GetRootGameObjects())
				{
					root = rootObject.GetComponentInChildren<TSceneRoot>(true);
					if (root != null)
					{
						break;
					}
				}
			}
			if (root == null)
			{
				SBDebug.LogError("Content scene has no " + typeof(TSceneRoot).Name, sceneName);
			}
			onLoaded(root);
		}
	}
}
