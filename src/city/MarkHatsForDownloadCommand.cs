/*
 * Asks the content service to mark hats for download, but only while the character customization
 * feature flag is on, and otherwise does nothing.
 */
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class MarkHatsForDownloadCommand : BaseCommand
    {
        [Inject] protected ContentService _contentService;
        [Inject] protected FeatureFlags _featureFlags;

        public void Execute()
        {
            if (_featureFlags.characterCustomization)
            {
                _contentService.MarkHatsForDownload();
            }
        }
    }
}
