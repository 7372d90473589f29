/*
 * Kinds of modal scene reported by IModalSceneRoot; Invalid comes first, so an unset value reads
 * as Invalid.
 */
namespace fenlevio.foundation
{
    public enum ModalSceneType
    {
        Invalid,
        Simple,
        Overlay,
        FullScreen,
        ModalOverlay
    }
}
