/*
 * Removes a sliding bouncer when the level bottom sensor reports it, subscribing in
 * OnPostConstruct and unsubscribing in OnDeconstruct.
 */
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.gameplay
{
    public class SlidingBouncerController : BaseController
    {
        [Inject]
        protected GameplayEngines _gameplayEngines;
        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        
        protected override void OnPostConstruct()
        {
            _levelBottomSensorEngine.SlidingBouncerTriggerSignal.AddListener(HandleSlidingBouncerReachedLevelBottom);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.SlidingBouncerTriggerSignal.RemoveListener(HandleSlidingBouncerReachedLevelBottom);
        }
        
        #region Handlers
        
        /// <summary>
        /// The bouncer is destroyed first, then its hinge is passed to the hinge destruction
        /// command so the hinge data is cleaned up as well.
        /// </summary>
        private void HandleSlidingBouncerReachedLevelBottom(SlidingBouncerData bouncerData)
        {
            _gameplayEngines.slidingBouncersEngine.DestroyBouncer(bouncerData);
            _gameplayNoAllocCommands.DestroyHingesCommand.Execute(bouncerData.hinge);
        }

        #endregion

        
    }
}
