/*
 * An async command whose run ends at once without doing any work.
 */
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadListOfScreensCommand : AsyncCommand
    {
        [Inject] protected ApplicationContext _applicationContext;

        protected override IEnumerator Run()
        {
            yield break;
        }
    }
}
