/*
 * When the collections feature flag is on, asks the content service to mark collections content
 * for download, and otherwise does nothing.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class MarkCollectionsForDownloadCommand : BaseCommand
    {
        [Inject] protected ContentService _contentService;
        [Inject] protected FeatureFlags _featureFlags;

        public MarkCollectionsForDownloadCommand() { }

        public void Execute()
        {
            if (_featureFlags.collections)
            {
                _contentService.MarkCollectionsForDownload();
            }
        }
    }
}
