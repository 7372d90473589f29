/*
 * Reference-counts the loading scene: Show increments a static display count and loads the
 * "Loading" scene unless it is already up or loading, while Hide decrements it and, at zero, hands
 * its animator to the caller. On awake the root persists across scenes and either attaches the
 * stored animator or animates the default label, and Update dismisses it once the count is zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadingRoot : SceneRoot
    {
        public Canvas loadingCanvas;
        public GameObject defaultPanel;
        public AnimatedLoadingLabel loadingLabel;

        private static int _displayCount;
        private static bool _isLoading;
        private static BaseLoadingScreenAnimator _loadingScreenAnimator;

        private TimeoutBehaviour _timeoutBehaviour;
        
        private ThreadPriority _backgroundLoadingThreadPriority;

        protected override void HandleAwake()
        {
            // Awake means the scene has finished loading, so the pending-load flag clears and
            // IsBeingDisplayedOrLoaded relies on the instance check from here on.
            _isLoading = false;

            DontDestroyOnLoad(gameObject);

            _timeoutBehaviour = gameObject.AddComponent<TimeoutBehaviour>();
            // The callback only logs a warning; Dismiss stops this timer.
            _timeoutBehaviour.StartTimeoutRoutine(30f,
                (waitingTime) => { SBDebug.LogWarning("Loading Screen timeout", waitingTime.ToString()); });

            if (_loadingScreenAnimator != null)
            {
                _loadingScreenAnimator.AttachToLoadingRoot(transform, loadingCanvas.sortingOrder - 1);
                loadingLabel.gameObject.SetActive(false);
            }
            else
            {
                loadingLabel.StartAnimating(LocaKeys.LOADING_loading);
            }

            defaultPanel.SetActive(_loadingScreenAnimator == null);
            
            // Saved so Dismiss can restore it after the optional switch to High below.
            _backgroundLoadingThreadPriority = Application.backgroundLoadingPriority;

            var instance = FeatureFlagsContainer.Instance;
            if (instance != null && instance.highLoadPriority)
            {
                Application.backgroundLoadingPriority = ThreadPriority.High;
            }
        }

        private void Dismiss()
        {
            _timeoutBehaviour.StopTimeoutRoutine();

            SBDebug.AddBreadcrumb("Dismiss Loading screen");
            
            Destroy(gameObject);
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            Application.backgroundLoadingPriority = _backgroundLoadingThreadPriority;
        }

        private void Update()
        {
            // Checked every frame, so a final Hide or ForceHide dismisses the screen on the next
            // frame.
            if (_displayCount == 0)
            {
                Dismiss();
            }
        }

        public static BaseLoadingScreenAnimator Hide()
        {
            if (_displayCount > 0)
            {
                _displayCount--;
            }
            else
            {
                SBDebug.LogWarning("Loading Root display count already 0", null);
            }

            BaseLoadingScreenAnimator result = null;
            // Example: Show, Show, Hide leaves the count at 1 and returns null; the next Hide
            // reaches 0 and returns the animator, which the caller then owns.
            if (_displayCount <= 0)
            {
                result = _loadingScreenAnimator;
                _loadingScreenAnimator = null;
            }

            return result;
        }

        public static void ForceHide()
        {
            // The animator is left stored; only the count is cleared, and Update dismisses the
            // screen.
            _displayCount = 0;
        }

        public static void Show(BaseLoadingScreenAnimator loadingScreenAnimator = null)
        {
            _displayCount++;

            if (loadingScreenAnimator != null)
            {
                // Only one animator is kept, so a second one replaces and destroys the first.
                if (_loadingScreenAnimator != null)
                {
                    SBDebug.LogWarning("Loading screen animator already set", null);
                    _loadingScreenAnimator.Destroy();
                    _loadingScreenAnimator = null;
                }

                _loadingScreenAnimator = loadingScreenAnimator;
                DontDestroyOnLoad(_loadingScreenAnimator);
            }

            // Stops a second Show from reloading the scene while it is shown or still loading.
            if (IsBeingDisplayedOrLoaded() == false)
            {
                _isLoading = true;
                SBDebug.AddBreadcrumb("Show Loading screen");
                SceneManager.LoadScene("Loading");
            }
        }

        public static bool IsBeingDisplayedOrLoaded()
        {
            return GetInstance<LoadingRoot>() != null || _isLoading;
        }
    }
}
