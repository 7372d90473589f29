/*
 * Listens for the social identity service to finish a conflict resolution and, when the service
 * reports that user data should be synced, dispatches the load-city signal with null.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class IdentityChangeListenerController : BaseCommandController {

        [Inject]
        protected ApplicationSignals _applicationSignals;
        [Inject]
        protected ISocialIdentityService _socialIdentityService;

        public IdentityChangeListenerController() {
        }

        /// <summary>
        /// The listener is added here and removed in OnDeconstruct. A new Action over the same
        /// instance method compares equal, so the removal matches the delegate that was added.
        /// </summary>
        protected override void OnPostConstruct() {
            _socialIdentityService.ConflictResolutionComplete.AddListener(new Action(HandleIdentityConflictResolution));
        }

        protected override void OnDeconstruct() {
            _socialIdentityService.ConflictResolutionComplete.RemoveListener(new Action(HandleIdentityConflictResolution));
        }

        private void HandleIdentityConflictResolution() {
            if(_socialIdentityService.ShouldTrySyncUserData){
                _applicationSignals.loadCitySignal.Dispatch(null);
            }
        }
    }
}
