/*
 * Shows the collections info modal dialog, calling Setup on its root, but only when the
 * collections feature flag is on. With the flag off, the command finishes without any UI.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowCollectionsInfoDialogCommand : AsyncCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        protected override IEnumerator Run()
        {
            if (_featureFlags.collections)
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<CollectionsInfoDialogRoot>>().ExecuteAsync((CollectionsInfoDialogRoot root) =>
                    {
                        root.Setup();
                    });
            }
        }
    }
}
