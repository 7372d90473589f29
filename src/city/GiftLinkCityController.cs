/*
 * While it is constructed, turns on app-link checking in the gift links service and checks once
 * per second whether stored gift link results can be shown. The handling command starts only when
 * all of these hold: user progress and inventory exist, the context is valid, the dialog stack
 * allows an async popup, no input block is locked, no city tutorial is running, and results are
 * waiting.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GiftLinkCityController : BaseCommandController
    {
        [Inject]
        protected ITimerServiceEngine _timerServiceEngine;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ModalDialogModel _modalDialogModel;
        [Inject]
        protected CityTutorialsModel _tutorialsModel;
        [Inject]
        protected ContextModel _contextModel;
        [Inject]
        protected IGiftLinksService _giftLinksService;

        private System.DateTime lastTime;

        protected override void OnPostConstruct()
        {
            _timerServiceEngine.perSecondUpdateSignal.AddListener(this.TimerTick);
            _giftLinksService.IsCheckingForAppLinks = true;
        }

        protected override void OnDeconstruct()
        {
            _timerServiceEngine.perSecondUpdateSignal.RemoveListener(this.TimerTick);   
            _giftLinksService.IsCheckingForAppLinks = false;
        }
        
        private void TimerTick()
        {
            if (this._userDataModel.GetProgress() != null && this._userDataModel.GetInventory() != null && (this._contextModel.IsCurrentContextValid() && this._modalDialogModel.sceneRootStack.CanSuspendFromAsyncPopup()) && (!BlockInputEngine.IsAnyBlockInputEngineLocked() && !this._tutorialsModel.isTutorialRunning) && LocalHistory.Instance.HaveGiftLinkRewardsOrErrorsToShow())
            {
                // The command is started without being awaited, so the tick returns at once.
                this._commandFactory.Get<HandlePossibleGiftLinkResultsCommand>().ExecuteAsync();
            }
        }

    }
}
