/*
 * Destroys a simple bouncer when the level bottom sensor reports it. The handler is added in
 * OnPostConstruct and removed in OnDeconstruct, so it only fires between the two.
 */
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class SimpleBouncerController : BaseController
    {
        [Inject]
        protected GameplayEngines _gameplayEngines;
        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;
        
        protected override void OnPostConstruct()
        {
            _levelBottomSensorEngine.SimpleBouncerTriggerSignal.AddListener(HandleBouncerReachedLevelBottom);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.SimpleBouncerTriggerSignal.RemoveListener(HandleBouncerReachedLevelBottom);
        }
        
        #region Handlers
        
        /// <summary>
        /// Removal goes through the engine, which detaches the behaviour from the data and animates
        /// it out.
        /// </summary>
        private void HandleBouncerReachedLevelBottom(SimpleBouncerData bouncerData)
        {
            _gameplayEngines.simpleBouncersEngine.DestroyBouncer(bouncerData);
        }
        
        #endregion
    }
}
