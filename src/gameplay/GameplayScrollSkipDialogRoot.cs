/*
 * Root of the scroll-skip dialog scene. After construction it sets the UI camera depth from this
 * scene root and starts fully transparent. Show fades in after a delay. Hide stops any fade-in
 * still running, fades out, then destroys this game object.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class GameplayScrollSkipDialogRoot : SceneRoot
  {
    public Camera uiCamera;
    public CanvasGroup canvasGroup;

    Sequence _showSequence;

    public override void OnPostConstruct()
    {
      uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);
      canvasGroup.alpha = 0;
    }

    public void Show()
    {
      canvasGroup.alpha = 0;

      // @formatter:off
      _showSequence = DOTween.Sequence()
        .Insert(1, canvasGroup.DOFade(1, 0.3f))
        .SetRecyclable()
        .SetAutoKill()
        .SetUpdate();
      // @formatter:on
    }

    public void Hide()
    {
      // Stops a fade-in still running so it can't compete with the fade-out below.
      _showSequence.Kill();

      // @formatter:off
      canvasGroup.DOFade(0, 0.3f)
        .OnComplete(DestroyScene)
        .SetRecyclable()
        .SetAutoKill()
        .SetUpdate();
      // @formatter:on
    }

    void DestroyScene()
    {
      Destroy(gameObject);
    }
  }
}
