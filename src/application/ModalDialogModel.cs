/*
 * Shared modal dialog state: a modal scene root stack, the background root, a background-loading
 * flag and a freeze-frame engine.
 */
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application {
  public class ModalDialogModel : IInjectable {
    public readonly ModalSceneRootStack sceneRootStack = new ModalSceneRootStack();

    public ModalDialogBackgroundRoot backgroundRoot;

    public bool isLoadingBackgroundRoot = false;

    public ICityFreezeFrameEngine freezeFrameEngine;
  }
}
