/*
 * Injectable holder for the command list that the bucket services share and replace.
 */
namespace fenlevio.application
{
    public class CommandBucketModel : IInjectable
    {
        public SbsCommands commands;
    }
}
