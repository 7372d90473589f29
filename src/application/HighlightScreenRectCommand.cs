/*
 * Shows the HighlightAreaRoot modal through ShowModalDialogCommand and configures it with the
 * given data once the root exists. The returned coroutine lets a caller yield until that command
 * finishes.
 */
using System.Collections;

namespace fenlevio.application
{
    public class HighlightScreenRectCommand : foundation.BaseAsyncCommand
    {
        [Inject]
        protected ModalDialogModel _modalDialogModel;

        public HighlightScreenRectCommand ()
        {
        }

        public UnityEngine.Coroutine ExecuteAsync (HighlightAreaRoot.Data data)
        {
            return StartCoroutine(Run(data));
        }

        private IEnumerator Run (HighlightAreaRoot.Data data)
        {
            yield return _commandFactory.Get<ShowModalDialogCommand<HighlightAreaRoot>>().ExecuteAsync((HighlightAreaRoot root) =>
            {
                root.Configure(data);
            }, null);
        }
    }
}
