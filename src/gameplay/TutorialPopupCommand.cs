using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Shows the tutorial popup for one topic once no other popup is in the way; gameplay is
    /// paused while it is open.
    /// </summary>
    public class TutorialPopupCommand : BaseAsyncCommand
    {
        [Inject]
        protected ModalDialogModel _modalDialogModel;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public Coroutine ExecuteAsync(TutorialPopupType popupType)
        {
            return StartCoroutine(Run(popupType));
        }

        private IEnumerator Run(TutorialPopupType popupType)
        {
            while (!_modalDialogModel.sceneRootStack.CanSuspendFromAsyncPopup())
            {
                yield return null;
            }

            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.Tutorial);
            yield return _commandFactory.Get<ShowModalDialogCommand<GameplayTutorialPopupRoot>>()
                .ExecuteAsync((root) =>
                {
                    root.SetupForPopupType(popupType);
                });
            _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.Tutorial);
        }
    }
}
