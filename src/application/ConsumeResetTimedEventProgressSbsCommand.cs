/*
 * Resets progress of the timed event named by timed_event_id by applying
 * ResetTimedEventProgressTransaction. The id is not checked here before the transaction is built.
 */
using System;

namespace fenlevio.application
{
    public class ConsumeResetTimedEventProgressSbsCommand : BaseConsumeSbsCommand<ConsumeResetTimedEventProgressSbsCommand.Data>
    {
        [Serializable]
        public class Data
        {
            public string timed_event_id;
        }

        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.ResetTimedEventProgress; }
        }

        protected override bool ExecuteInternal()
        {
            _userDataModel.ModifyProgress(new ResetTimedEventProgressTransaction(_argument.timed_event_id));

            return true;
        }
    }
}
