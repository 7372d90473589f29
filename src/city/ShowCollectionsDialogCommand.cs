/*
 * Opens the collections dialog only when the player has registered collection sets. It sends an
 * open-collection tracking event for each active set first, then shows the modal dialog configured
 * with the live progress object and the collections config. The command's coroutine resumes when
 * the coroutine returned by the modal dialog command finishes.
 */
using System.Collections;
using Alsanor.Coroutines;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowCollectionsDialogCommand : AsyncCommand
    {
        [Inject] protected ICollectionsQueries _collectionsQueries;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;

        protected override IEnumerator Run()
        {
            if(_collectionsQueries.HasCollectionSets())
            {
                var progress = _userDataModel.GetProgress();
                var collectionsProgress = progress.GetCollectionsProgress();
                var collectionsConfig = _configService.GetConfig<CollectionsConfig>();

                // Runs before the dialog is shown, so tracking records progress as it was at the
                // moment of opening.
                _commandFactory.Get<TrackCollectionActionCommand>()
                               .Execute(TrackCollectionActionCommand.Action.OpenCollection);

                yield return _commandFactory.Get<ShowModalDialogCommand<CollectionsDialogRoot>>()
                                            .ExecuteAsync(
                                                 (root) =>
                                                 {
                                                     root.Configure(
                                                         collectionsProgress,
                                                         collectionsConfig
                                                     );
                                                 }
                                             );
            }
        }
    }
}
