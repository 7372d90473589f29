/*
 * Runs at city startup when the player has collection sets. It auto-opens the collections dialog
 * only when both the collections and hats content are available and either the unclaimed count
 * reaches the configured threshold or the intro has not been seen yet. After that, outside map UI
 * mode, it initializes the city UI's collections button even if the dialog was skipped for missing
 * content.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupCollectionsAutoOpenCommand : AsyncCommand
    {
        [Inject] protected ICollectionsQueries _collectionsQueries;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ContentService _contentService;
        [Inject] protected MapUIModel _mapUIModel;

        protected override IEnumerator Run()
        {
            if (_collectionsQueries.HasCollectionSets())
            {
                CollectionsConfig collectionsConfig = _configService.GetConfig<CollectionsConfig>();
                int amountForAutoOpen = collectionsConfig.amountOfUnclaimedForAutoOpen;
                IUserProgressReadonly progress = _userDataModel.GetProgress();
                ICollectionsProgressReadonly collectionsProgress = progress.GetCollectionsProgress();
                int amountOfUnclaimed = collectionsProgress.CountAmountOfUnclaimedCollectables();
                // A missing content service counts as having neither content package, so the
                // dialog is skipped without throwing.
                bool hasContentService = _contentService != null;
                bool hasCollectionsAssetBundle = hasContentService && _contentService.HasCollectionsAvailable();
                bool hasHatsAssetBundle = hasContentService && _contentService.HasHatsAvailable();
                bool featureWasNotIntroduced = !collectionsProgress.HasSeenFirstInfoAutoOpen();

                if (hasCollectionsAssetBundle && hasHatsAssetBundle) 
                {
                    if (amountOfUnclaimed >= amountForAutoOpen || featureWasNotIntroduced) 
                    {
                        // Startup waits here until the dialog flow completes, before the
                        // collections button is initialized.
                        yield return _commandFactory.Get<ShowCollectionsDialogCommand>().ExecuteAsync();
                    }
                }

                if (!_mapUIModel.IsUsingMapUI)
                {
                    SceneRoot.GetInstance<CityUIRoot>().InitCollectionsButton();
                }
            }
        }
    }
}
