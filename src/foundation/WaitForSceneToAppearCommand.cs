/*
 * Coroutine commands that lock input, poll once per frame until SceneRoot.GetInstance<T> returns a
 * scene root, store it in LoadedSceneRoot, and then unlock input. The animated variant also waits
 * until that root reports DidAppear. ExecuteAsync starts the coroutine, so callers can yield on
 * it.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.foundation
{
	public class WaitForAnimatedSceneToAppearCommand<T> : BaseAsyncCommand where T : SceneRoot, IAnimationStatusReporter
	{
		[Inject]
		protected IBlockInputEngine _blockInputEngine;

        public WaitForAnimatedSceneToAppearCommand() {
        }
        public T LoadedSceneRoot { get; private set; }

        public Coroutine ExecuteAsync() {
            return StartCoroutine(Run());
        }

        IEnumerator Run() {
            var blockToken = _blockInputEngine.LockInput(GetType().ToString());
            LoadedSceneRoot = null;
            // The loop yields even after it finds an instance, so at least one frame always
            // passes.
            while (LoadedSceneRoot == null) {
                LoadedSceneRoot = SceneRoot.GetInstance<T>();
                yield return null;
            }
            while (!LoadedSceneRoot.DidAppear) {
                yield return null;
            }
            // Input is unlocked only after DidAppear becomes true. Until then the lock stays held.
            _blockInputEngine.UnlockInput(blockToken);
        }

	}
	public class WaitForSceneToAppearCommand<T> : BaseAsyncCommand where T : SceneRoot
	{
		[Inject]
		protected IBlockInputEngine _blockInputEngine;

        public WaitForSceneToAppearCommand() {
        }
        public T LoadedSceneRoot { get; private set; }

        public Coroutine ExecuteAsync() {
            return StartCoroutine(Run());
        }

        IEnumerator Run() {
            var blockToken = _blockInputEngine.LockInput(GetType().ToString());
            LoadedSceneRoot = null;
            while (LoadedSceneRoot == null) {
                LoadedSceneRoot = SceneRoot.GetInstance<T>();
                yield return null;
            }
             // Unlike the animated variant, this unlocks as soon as an instance exists, without
             // waiting for any appearance state.
             _blockInputEngine.UnlockInput(blockToken);
        }

	}
}
