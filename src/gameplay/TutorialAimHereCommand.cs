/*
 * Shows the aim-here tutorial dialog, full or light, at most once per tutorials model. Run marks
 * the tutorial as activated, then polls each frame until the modal stack can be suspended. It then
 * opens the dialog configured with the isLight flag.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialAimHereCommand : BaseAsyncCommand
    {
        [Inject]
        protected GameplayTutorialsModel _gameplaytutorialModel;
        [Inject]
        protected ModalDialogModel _modalDialogModel;

        public Coroutine ExecuteAsync(bool isLight)
        {
            return StartCoroutine(Run(isLight));
        }
        
        protected IEnumerator Run(bool isLight)
        {
            if (!_gameplaytutorialModel.activatedTutorialAimHere)
            {
                // The flag is set before the wait, so a second call made during the wait also
                // skips, and only one dialog is queued.
                _gameplaytutorialModel.activatedTutorialAimHere = true;

                while (!_modalDialogModel.sceneRootStack.CanSuspendFromAsyncPopup())
                {
                    yield return null;
                }

                yield return _commandFactory.Get<ShowModalDialogCommand<GameplayTutorialAimHereRoot>>()
                    .ExecuteAsync((root) =>
                    {
                        root.Configure(isLight);
                    });
            }
        }
    }
}
