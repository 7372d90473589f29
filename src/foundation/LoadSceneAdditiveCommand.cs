/*
 * Loads a scene additively in a coroutine, then finds the scene's root object of type TSceneRoot,
 * injects its dependencies and calls its post-construct hook. When no scene name is passed, the
 * name comes from the root type's name with the length of "Root" cut from its end.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace fenlevio.foundation
{
	public class LoadSceneAdditiveCommand<TSceneRoot> : BaseAsyncCommand where TSceneRoot : SceneRoot
	{
		private const string SCENE_ROOT_SUFFIX = "Root";
		[Inject] protected Injector _injector;

		public TSceneRoot LoadedSceneRoot { get; private set; }

		public Scene LoadedScene { get; private set; }

		public LoadSceneAdditiveCommand()
		{
		}

		public Coroutine ExecuteAsync(string sceneName = null)
		{
			return StartCoroutine(LoadRoutine(sceneName));
		}

		protected IEnumerator LoadRoutine(string sceneName)
		{
			if (sceneName == null)
			{
				Type sceneType = typeof(TSceneRoot);
				string sceneRootName = sceneType.Name;
				// Drops the last four characters of the type name, so a type named MenuSceneRoot
				// (13 characters) gives Substring(0, 9), which is "MenuScene".
				sceneName = sceneRootName.Substring(0, sceneRootName.Length - SCENE_ROOT_SUFFIX.Length);
			}

			yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

			LoadedScene = SceneManager.GetSceneByName(sceneName);
			// The scene must be both loaded and valid after the async load, or an exception is
			// thrown.
			if ((!LoadedScene.isLoaded) || (!LoadedScene.IsValid()))
			{
				throw new UnityException("Error loading the scene " + sceneName);
			}

			LoadedSceneRoot = SceneRoot.GetInstance<TSceneRoot>();
			if (LoadedSceneRoot == null)
			{
				throw new UnityException("LoadedSceneRoot was null for " + typeof(TSceneRoot));
			}
			// Injection runs before OnPostConstruct so the root's injected fields are already set
			// when its hook runs.
			_injector.Inject(LoadedSceneRoot);
			LoadedSceneRoot.OnPostConstruct();
		}
	}
}
