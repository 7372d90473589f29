/*
 * Forces the rate screen trigger in LocalHistory and saves LocalHistory at once. HasArgument
 * returns false, so the command declares that it takes no argument.
 */
namespace fenlevio.application
{
    public class ConsumeTriggerRateScreenSbsCommand : BaseConsumeSbsCommand<object>
    {
        protected override SbsCommandType Type
        {
            get { return SbsCommandType.TriggerRateScreen; }
        }

        protected override bool HasArgument
        {
            get { return false; }
        }

        protected override bool ExecuteInternal()
        {
            LocalHistory.Instance.OnForceTriggerRateScreen();
            LocalHistory.Save();
            return true;
        }
    }
}
