/*
 * Root of a modal scene: the lifecycle steps Open, Suspend, Resume and Close each return a Unity
 * Coroutine the caller can yield on, alongside dismissal hooks, two suspension flags and the
 * scene's Canvas.
 */
using UnityEngine;

namespace fenlevio.foundation
{
    public interface IModalSceneRoot
    {
        ModalSceneType ModalSceneType { get; }
        Coroutine Open();
        Coroutine Suspend();
        Coroutine Resume();
        Coroutine Close();
        bool CanSuspendFromAsyncPopup { get; }
        bool ShouldDismissOnResume { get; }
        void ResumeAndDismiss();
        void CI_Dismiss();
        Canvas GetCanvas();
    }
}
