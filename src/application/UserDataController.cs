/*
 * Controller that starts a coroutine when it is constructed. Once per frame, at end of frame, the
 * coroutine saves inventory and progress through the local user data service whenever the model
 * marks them dirty, and dispatches a saved signal for each save. The coroutine is stopped and
 * cleared on deconstruction.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application {
    public class UserDataController : BaseController {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ILocalUserDataService _userDataService;
        [Inject]
        protected ICoroutineRunner _coroutineRunner;
        [Inject]
        protected ApplicationSignals _applicationSignals;

        Coroutine _autosaveRoutine;

        protected override void OnPostConstruct() {
            _autosaveRoutine = _coroutineRunner.StartRoutine(UpdateRoutine());
        }

        /// <summary>
        /// The null check lets deconstruction run safely when the routine was never started or has
        /// already been stopped.
        /// </summary>
        protected override void OnDeconstruct() {
            if(_autosaveRoutine != null)
            {
                _coroutineRunner.StopRoutine(_autosaveRoutine);
                _autosaveRoutine = null;
            }
        }

        IEnumerator UpdateRoutine() {
            // A single WaitForEndOfFrame instance is reused on every iteration instead of a new
            // one being allocated each frame.
            WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
            while(true) {
                HandleUpdate();
                yield return waitForEndOfFrame;
            }
        }

        /// <summary>
        /// Null data is skipped, so nothing is saved until inventory or progress has been set on
        /// the model. Inventory is checked before progress, so both can be saved in the same frame,
        /// each followed by its own signal.
        /// </summary>
        void HandleUpdate() {

            // Automatically save inventory if it is "dirty" to be able to recover from application crashes
            if (_userDataModel.GetInventory() != null && _userDataModel.IsInventoryDirty) {
                _userDataService.SaveInventory();
                _applicationSignals.userInventorySavedSignal.Dispatch();
            }

            // Automatically save progress if it is "dirty" to be able to recover from application crashes
            if (_userDataModel.GetProgress() != null && _userDataModel.IsProgressDirty) {
                _userDataService.SaveProgress();
                _applicationSignals.userProgressSavedSignal.Dispatch();
            }
        }
    }
}
