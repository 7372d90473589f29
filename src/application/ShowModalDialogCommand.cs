/*
 * Shows a modal dialog scene from start to finish. It loads a shared background scene once, loads
 * the dialog scene additively and registers the dialog root on the shared modal stack. It then
 * opens the root, waits for the user's choice, and closes and unloads it. Input is locked from the
 * start of loading until the open animation finishes, and again while closing, each time with its
 * own token. Each stack change updates the shared ModalDialogModel state: which root beneath is
 * suspended or resumed, the background darkening, the dialog's z index and the city freeze.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.foundation;

namespace fenlevio.application
{

    public class ShowModalDialogCommand<TDialogRoot, TUserAction> : BaseAsyncCommand where TDialogRoot : ModalSceneRoot<TUserAction>
    {
        [Inject]
        protected IBlockInputEngine _blockInputEngine;
        [Inject]
        protected ModalDialogModel _modalDialogModel;
        [Inject]
        protected ContextModel _contextModel;
        [Inject]
        protected FeatureFlags _featureFlags;

        /// <summary>
        /// Set from the root's userAction once the dialog stops waiting for input; until then it
        /// holds the default value of TUserAction.
        /// </summary>
        public TUserAction UserAction { get; private set;}

        public ShowModalDialogCommand()
        {
        }

        /// <summary>
        /// Returns null without starting anything when the current context is invalid, so a caller
        /// yielding on the result continues at once. The callbacks receive the loaded root just
        /// before it opens and just before it closes.
        /// </summary>
        public virtual Coroutine ExecuteAsync(Action<TDialogRoot> beforeShowCallback = null, Action<TDialogRoot> beforeDismissCallback = null)
        {
            if(_contextModel.IsCurrentContextValid() == false)
            {
                SBDebug.LogError("ShowModalDialogCommand when Context is invalid: " + typeof (TDialogRoot).Name);
                return null;
            }
            else
            {
                return StartCoroutine(ShowModalDialogRoutine(beforeShowCallback, beforeDismissCallback));
            }
        }

        private IEnumerator ShowModalDialogRoutine(Action<TDialogRoot> beforeShowCallback = null, Action<TDialogRoot> beforeDismissCallback = null)
        {
            var modalName = typeof (TDialogRoot).Name;
            var breadcrumb = "Show Modal: " + modalName;
            SBDebug.AddBreadcrumb(breadcrumb);

            // Started before any loading, so the measurement covers the background and scene
            // loads; it is stopped right before the open animation begins.
            var trackPerformanceCommand = TrackPerformance(modalName);
            BlockInputToken openBlockToken = _blockInputEngine.LockInput(breadcrumb);

            // The background root must exist before AddDialogToStack sets its visibility.
            yield return LoadBackground();
            var loadSceneCommand = _commandFactory.Get<LoadSceneAdditiveCommand<TDialogRoot>>();
            yield return loadSceneCommand.ExecuteAsync();

            TDialogRoot root = loadSceneCommand.LoadedSceneRoot;
            Scene scene = loadSceneCommand.LoadedScene;
            
            // Tutorial roots are kept fully transparent for one frame after loading, before being
            // stacked and opened.
            if (root is TutorialModalSceneRoot)
            {
                (root as TutorialModalSceneRoot).canvasGroup.alpha = 0;
                yield return null;
            }
            
            // Pushing first means the stack count already includes this root when its z index and
            // the root to suspend are chosen.
            AddDialogToStack(root);
            
            if (beforeShowCallback != null)
                beforeShowCallback(root);

            if (trackPerformanceCommand != null)
                trackPerformanceCommand.Stop();
            yield return root.Open();

            // Input is unlocked only after Open completes, so taps during the open animation are
            // ignored.
            _blockInputEngine.UnlockInput(openBlockToken);

            // While any full-screen root is stacked, the frozen city image is hidden and time runs
            // at normal speed during the wait. Both are restored under the same condition after
            // the wait, before closing.
            if (_modalDialogModel.sceneRootStack.CanHideCity() && _modalDialogModel.freezeFrameEngine != null)
                _modalDialogModel.freezeFrameEngine.HideCompletelyAndSetTimescaleToOne();

            // A root that is already dismissed skips the wait, and its userAction is read as it
            // stands.
            if (!root.IsDismissed())
                yield return root.WaitForInput();
            UserAction = root.userAction;
            
            if(beforeDismissCallback != null)
                beforeDismissCallback(root);

            if(_modalDialogModel.sceneRootStack.CanHideCity() && _modalDialogModel.freezeFrameEngine != null)
                _modalDialogModel.freezeFrameEngine.TryShowFrozenImageAndSetTimescaleToZero();

            yield return CloseDialog(breadcrumb, root, scene);
        }

        /// <summary>
        /// Removing the root from the stack first resumes the root beneath, before this one
        /// animates out. A root flagged ShouldDismissOnResume skips its close animation. The scene
        /// is unloaded either way, and input stays locked until unloading and the optional asset
        /// cleanup finish.
        /// </summary>
        private IEnumerator CloseDialog(string breadcrumb, TDialogRoot root, Scene scene)
        {
            BlockInputToken closeBlockToken = _blockInputEngine.LockInput("close " + breadcrumb);
            RemoveDialogFromStack(root);

            if (!root.ShouldDismissOnResume)
                yield return root.Close();
            
            yield return SceneManager.UnloadSceneAsync(scene);

            // When the flag is on, a managed garbage collection is forced, then Unity is asked to
            // release assets that are no longer referenced.
            if (_featureFlags.unloadUnusedAssetsOnCloseDialog)
            {
                GC.Collect();
                Resources.UnloadUnusedAssets();
            }
            _blockInputEngine.UnlockInput(closeBlockToken);
        }

        /// <summary>
        /// The isLoadingBackgroundRoot flag lets overlapping dialogs share one background load. A
        /// second caller waits frame by frame until the first finishes, then finds backgroundRoot
        /// set and skips loading.
        /// </summary>
        private IEnumerator LoadBackground()
        {
            while (_modalDialogModel.isLoadingBackgroundRoot)
                yield return null;
            if (!_modalDialogModel.backgroundRoot)
            {
                _modalDialogModel.isLoadingBackgroundRoot = true;
                var loadBackgroundCommand = _commandFactory.Get<LoadSceneAdditiveCommand<ModalDialogBackgroundRoot>>();
                yield return loadBackgroundCommand.ExecuteAsync();
                _modalDialogModel.backgroundRoot = loadBackgroundCommand.LoadedSceneRoot;
                _modalDialogModel.backgroundRoot.Initialize();
                _modalDialogModel.isLoadingBackgroundRoot = false;
            }
        }

        /// <summary>
        /// Example: with one dialog open and a second Simple dialog pushed, the count is 2. The
        /// first root is suspended, the new root gets z index 2, and the background is shown
        /// because a Simple root is present.
        /// </summary>
        private void AddDialogToStack(TDialogRoot root)
        {
            _modalDialogModel.sceneRootStack.Push(root);
            SetCityFreezeState();

            var rootToSuspend = _modalDialogModel.sceneRootStack.GetRootToSuspend();
            if (rootToSuspend != null)
                rootToSuspend.Suspend();

            root.SetZIndex(_modalDialogModel.sceneRootStack.Count());

            _modalDialogModel.backgroundRoot.SetVisible(_modalDialogModel.sceneRootStack.CanDarkenBackground());
        }

        /// <summary>
        /// The root to resume is read before removal, while this dialog is still on top, so the
        /// root directly beneath it is chosen. That root either resumes, or resumes and dismisses
        /// itself, depending on its ShouldDismissOnResume flag.
        /// </summary>
        private void RemoveDialogFromStack(TDialogRoot root)
        {
            var rootToResume = _modalDialogModel.sceneRootStack.GetRootToSuspend();
            if (rootToResume != null)
            {
                if (rootToResume.ShouldDismissOnResume)
                    rootToResume.ResumeAndDismiss();
                else
                    rootToResume.Resume();
            }

            _modalDialogModel.sceneRootStack.Remove(root);
            _modalDialogModel.backgroundRoot.SetVisible(_modalDialogModel.sceneRootStack.CanDarkenBackground());

            SetCityFreezeState();
        }

        /// <summary>
        /// Freeze or Unfreeze is called only when the state actually changes, and nothing happens
        /// when the model has no freeze frame engine.
        /// </summary>
        private void SetCityFreezeState()
        {
            var shouldFreeze = _modalDialogModel.sceneRootStack.CanFreezeCity();
            if (_modalDialogModel.freezeFrameEngine != null)
            {
                if (shouldFreeze)
                {
                    if(!_modalDialogModel.freezeFrameEngine.IsFrozen())
                        _modalDialogModel.freezeFrameEngine.Freeze();
                }
                else
                {
                    if(_modalDialogModel.freezeFrameEngine.IsFrozen())
                        _modalDialogModel.freezeFrameEngine.Unfreeze();
                }
            }
        }

        /// <summary>
        /// Only the first showing of each dialog name recorded in SessionHistory is tracked. Later
        /// showings return null, which the caller checks before calling Stop.
        /// </summary>
        private TrackPerformanceCommand TrackPerformance(string modalName)
        {
            if (_featureFlags.trackPerformance && !SessionHistory.Instance.dialoguesShown.Contains(modalName))
            {
                SessionHistory.Instance.dialoguesShown.Add(modalName);
                return _commandFactory.Get<TrackPerformanceCommand>().Start(PerformanceTrackerData.WithParameter(
                    "load_modal", modalName));
            }

            return null;
        }
    }
}
