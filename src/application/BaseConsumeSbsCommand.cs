/*
 * Base class for consuming incoming commands: Execute checks the command's type against the
 * subclass's Type, parses the JSON argument into T when HasArgument is true, runs ExecuteInternal,
 * and writes the completion time, result text and success flag back onto the command data.
 * Subclasses set _result to report a message, and ExecuteInternal is skipped when parsing fails.
 */
using System;
using Alsanor.LitJSON;
using Alsanor.Core.Utilities;
using fenlevio.foundation;

namespace fenlevio.application
{
    public abstract class BaseConsumeSbsCommand<T> : BaseCommand
    {
        protected abstract SbsCommandType Type { get; }
        protected T _argument;

        protected abstract bool ExecuteInternal();
        protected string _result = string.Empty;

        protected virtual bool HasArgument
        {
            get { return true; }
        }

        public void Execute(SbsCommandData sbsCommand)
        {
            // On a type mismatch the command is only logged, and none of its completion fields are
            // set.
            if (sbsCommand.GetCommandType() != Type)
            {
                SBDebug.LogError("Command types don't match: ", sbsCommand.GetCommandType() + " and " + Type);
                return;
            }

            // success starts as true, so subclasses whose HasArgument is false go straight to
            // ExecuteInternal.
            bool success = true;
            if (HasArgument)
                success = ParseArgument(sbsCommand.argument);

            if (!success)
            {
                CompleteCommand(sbsCommand, "Invalid argument", false);
            }
            else
            {
                bool result = ExecuteInternal();
                CompleteCommand(sbsCommand, _result, result);
            }
        }
        
        private bool ParseArgument(string jsonArgument)
        {
            try
            {
                _argument = JsonMapper.ToObject<T>(jsonArgument);
                return true;
            }
            catch (Exception exception)
            {
                SBDebug.LogError("Can't parse SBS command argument: ", jsonArgument + " " + exception.Message);
                return false;
            }
        }

        private void CompleteCommand(SbsCommandData sbsCommand, string result, bool success)
        {
            sbsCommand.completed_at = Time.EpochTime();
            sbsCommand.result = result;
            sbsCommand.success = success;
            if (!success)
            {
                // Every failure, including an argument parse error, leaves a breadcrumb that
                // carries the result text.
                SBDebug.AddBreadcrumb("Consume command failed: " + result);
            }
        }
    }

    [Serializable]
    public class BaseConsumeSbsCommandIntData
    {
        public int amount;
    }
}
