/*
 * Opens the bubble swap tutorial dialog in its light form once the modal stack allows an async
 * popup. IsLight is passed to the dialog root's Configure, so a subclass changes the variant by
 * overriding that property.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class LightTutorialBubbleSwapCommand : AsyncCommand
    {
        [Inject]
        protected ModalDialogModel _modalDialogModel;

        /// <summary>
        /// TutorialBubbleSwapCommand shows the same dialog in its full variant by answering false.
        /// </summary>
        protected virtual bool IsLight
        {
            get { return true; }
        }

        protected override IEnumerator Run()
        {
            // Polls once per frame until the scene root stack reports that an async popup may
            // suspend it.
            while (!_modalDialogModel.sceneRootStack.CanSuspendFromAsyncPopup())
            {
                yield return null;
            }
            yield return _commandFactory.Get<ShowModalDialogCommand<GameplayTutorialBubbleSwapRoot>>()
                .ExecuteAsync((root) =>
                {
                    root.Configure(IsLight);
                });
        }
    }
}
