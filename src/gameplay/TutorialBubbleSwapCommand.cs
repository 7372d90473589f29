using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Shows the full bubble swap tutorial dialog; the light variant is LightTutorialBubbleSwapCommand.
    /// </summary>
    public class TutorialBubbleSwapCommand : AsyncCommand
    {
        [Inject]
        protected ModalDialogModel _modalDialogModel;

        protected override IEnumerator Run()
        {
            // Polls once per frame until no other popup blocks a suspending dialog.
            while (!_modalDialogModel.sceneRootStack.CanSuspendFromAsyncPopup())
            {
                yield return null;
            }
            yield return _commandFactory.Get<ShowModalDialogCommand<GameplayTutorialBubbleSwapRoot>>()
                .ExecuteAsync((root) =>
                {
                    root.Configure(false);
                });
        }
    }
}
