/*
 * Loads an asset bundle from a URL through Unity's cache with a CRC check, and starts the load
 * coroutine as soon as the object is constructed. Callers yield on Await, which polls a done flag
 * each frame. After that they read AssetBundle, WasSuccessful and LastError.
 */
using System;
using System.Collections;

namespace fenlevio.application {
	public class AssetBundleLoadOperation {
		private readonly string _url;
		private readonly uint _crc32;
		private readonly ICoroutineRunner _coroutineRunner;
		private bool _isDone;
		private readonly Action _onLoadError;

		/// <summary>
		/// The download starts inside the constructor, so the runner must already be able to run
		/// coroutines. onLoadError may be null.
		/// </summary>
		public AssetBundleLoadOperation (ICoroutineRunner coroutineRunner, string url, uint crc32, Action onLoadError) {
			_coroutineRunner = coroutineRunner;
			_url = url;
			_crc32 = crc32;
			_onLoadError = onLoadError;

			_coroutineRunner.StartRoutine (LoadRoutine ());
		}

		public UnityEngine.AssetBundle AssetBundle { get; private set; }

		public bool WasSuccessful { get; private set; }

		public string LastError { get; private set; }

		/// <summary>
		/// Each call starts a new polling coroutine, which ends once LoadRoutine has set _isDone.
		/// </summary>
		public UnityEngine.Coroutine Await () {
			return _coroutineRunner.StartRoutine (AwaitRoutine ());
		}

		private IEnumerator AwaitRoutine () {
			while (!_isDone) {
				yield return null;
			}
		}

		private IEnumerator LoadRoutine () {
			SBDebug.AddBreadcrumb ("Load Assetbundle: " + _url);

			UnityEngine.WWW www = UnityEngine.WWW.LoadFromCacheOrDownload (_url, 6, _crc32);
			yield return www;
			string error = www.error;
			// A transport error leaves AssetBundle null and stores the WWW error text in
			// LastError.
			if (error != null) {
				SBDebug.LogError ("Load Assetbundle failed: " + error, _url);
				WasSuccessful = false;
				LastError = error;
			} else {
				try {
					AssetBundle = www.assetBundle;
				} catch (Exception e) {
					LastError = e.GetType ().ToString () + e.Message;
					SBDebug.LogError (e, "Error loading asset bundle " + _url);
				}
				// This branch is reached both when the assetBundle getter threw and when it
				// returned null. In the second case LastError stays null.
				if (AssetBundle == null) {
					SBDebug.LogError (" Asset bundle was null: " + LastError, _url);
					WasSuccessful = false;
				} else {
					WasSuccessful = true;
				}
			}

			if (_onLoadError != null && !WasSuccessful) {
				_onLoadError ();
			}
			// _isDone is set after the error callback, so awaiting code resumes only once the
			// callback has run.
			_isDone = true;
		}
	}
}
