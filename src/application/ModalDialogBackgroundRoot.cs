/*
 * Dimmed background shown behind modal dialogs. Initialize hides it, sets its camera depth and
 * hooks up the full-screen button. SetVisible then fades the canvas group in or out over 0.3
 * seconds, activating the object before a fade-in and deactivating it once a fade-out ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application {
  public class ModalDialogBackgroundRoot : SceneRoot {
    public CanvasGroup canvasGroup;
    public new Camera uiCamera;
    public Button fullScreenDismissButton;

    Sequence _activeSequence;

    public void Initialize() {
      canvasGroup.alpha = 0;
	  uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);

      gameObject.SetActive(false);

      fullScreenDismissButton.AddClickListener(HandleFullScreenButton);
    }

    public void SetVisible(bool isVisible) {
      // Completing the running fade first runs its OnComplete, so a pending hide finishes before
      // the new fade starts.
      if (_activeSequence != null) {
	  	_activeSequence.Complete();
	  }

      if (isVisible) {
	  	gameObject.SetActive(true);
	  	_activeSequence = fenlevio.foundation.TweenFactory.UISequence()
		.Append(canvasGroup.DOFade(1f, 0.3f)); 
		  return;
	  }
	  
	  _activeSequence = fenlevio.foundation.TweenFactory.UISequence()
	  .Append(canvasGroup.DOFade(0f, 0.3f))
	  .OnComplete(() =>
	  {
		gameObject.SetActive(false);
	  });
    }

    public void HandleFullScreenButton() {
      if(FeatureFlagsContainer.Instance.dismissModalsIfBackgroundTapped) {
        BackButtonHandler.Instance.HandleBackButtonPressed();
      }
    }
  }
}
