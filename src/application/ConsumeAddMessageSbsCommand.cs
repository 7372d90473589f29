/*
 * Handles the AddMessage command type, whose Data carries a message string; ExecuteInternal
 * returns true and does no other work.
 */
using System;

namespace fenlevio.application
{
    public class ConsumeAddMessageSbsCommand : BaseConsumeSbsCommand<ConsumeAddMessageSbsCommand.Data>
    {
        [Serializable]
        public class Data
        {
            public string message;
        }

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddMessage; }
        }

        protected override bool ExecuteInternal()
        {
            return true;
        }
    }
}
