/*
 * Reacts to results from the life requests service. It subscribes to the consume and send result
 * signals after construction and unsubscribes on deconstruction. A successful consume is tracked.
 * A successful send consumes matching ask-for requests, blocks the recipients for a configured
 * time and is then tracked.
 */
using System;


namespace fenlevio.application
{
    public class LifeRequestsController : foundation.BaseController
    {
        #region Dependencies

        [Inject]
        protected ILifeRequestsService _lifeRequestsService;

        [Inject]
        protected foundation.CommandFactory _commandFactory;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        #endregion

        /// <summary>
        /// Paired with OnDeconstruct; without that removal the service would keep calling this
        /// controller after it is torn down.
        /// </summary>
        protected override void OnPostConstruct()
        {
            _lifeRequestsService.ConsumeLifeRequestResultSignal.AddListener(HandleConsumeLifeRequestResultSignal);
            _lifeRequestsService.SendLifeRequestsResultSignal.AddListener(HandleSendLifeRequestsResultSignal);
        }

        protected override void OnDeconstruct()
        {
            _lifeRequestsService.ConsumeLifeRequestResultSignal.RemoveListener(HandleConsumeLifeRequestResultSignal);
            _lifeRequestsService.SendLifeRequestsResultSignal.RemoveListener(HandleSendLifeRequestsResultSignal);
        }

        /// <summary>
        /// Failed consumes are ignored, and a successful consume of type None is not tracked.
        /// </summary>
        private void HandleConsumeLifeRequestResultSignal(LifeRequestsService.ConsumeRequestResult result)
        {
            if (result.isSuccess)
            {
                if (result.lifeRequest.type == LifeRequestType.None)
                    return;
                _commandFactory
                    .Get<TrackConsumeLifeRequestCommand>()
                    .Execute(result.lifeRequest);
            }
        }

        private void HandleSendLifeRequestsResultSignal(LifeRequestsService.SendRequestResult result)
        {
            // Both success and a non-null recipient list are required, because every step below
            // uses the recipients.
            if(result.isSuccess && result.recipients != null)
            {
                // Sending lives to users consumes those users' pending AskForLife requests, so
                // answered asks leave the inbox.
                if (result.lifeRequestType == LifeRequestType.SendLife)
                {
                    _lifeRequestsService.ConsumeAllRequestsOfTypeForUsers(
                        LifeRequestType.AskForLife,
                        result.recipients
                    );
                }

                // The configured value is a whole number of hours; for example 24 gives a block of
                // one day.
                TimeSpan blockTimeSpan = new TimeSpan(_configService.GetConfig<AppRequestsConfig>().blockLifeRequestHours, 0, 0);
                // Recipients are blocked for this request type, through an inventory transaction
                // on the user data model.
                _userDataModel.ModifyInventory(new BlockUsersForLifeRequestTransaction(_dateTimeService, result.lifeRequestType, result.recipients, blockTimeSpan));

                _commandFactory
                    .Get<TrackSendLifeRequestsCommand>()
                    .Execute(
                        result.lifeRequestType,
                        result.requestId,
                        result.recipients
                    );
            }
        }

    }
}
